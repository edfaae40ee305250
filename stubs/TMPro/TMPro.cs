// Stand-in for TextMesh Pro: a text label and its font asset.
using UnityEngine;

namespace TMPro {
	public class TMP_FontAsset : Object {
	}

	public class TextMeshProUGUI : Behaviour {
		public string text = "";
		public TMP_FontAsset font;
	}
}
