// Plain stand-in for AppAdvisory's sharing system: no share sheet exists here, so each step
// prints what it would show. The screenshot's share button opens the share window at once.
using System;
using UnityEngine;

namespace AppAdvisory.SharingSystem {
	public static class VSSHARE {
		public static event Action<Texture2D> OnScreenshotTaken;
		public static event Action OnButtonShareIsShareWindow;

		public static void DOTakeScreenShot () {
			Console.WriteLine("[share] takes a screenshot");
			OnScreenshotTaken?.Invoke(new Texture2D(Screen.width, Screen.height));
		}

		public static void DOOpenScreenshotButton () {
			Console.WriteLine("[share] shows the screenshot's share button");
			Console.WriteLine("[share] opens the share window");
			OnButtonShareIsShareWindow?.Invoke();
		}

		public static void DOCloseShareWindow () { Console.WriteLine("[share] closes the share window"); }
	}
}
