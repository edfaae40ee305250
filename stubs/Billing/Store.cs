// Plain billing stand-in for the app store: a purchase answers unpaid and a restore finds nothing,
// unless a test's own call makes the store answer paid.
using System;
using System.Collections.Generic;

namespace Billing {
	public static class Store {
		static bool answersPaid;
		static List<string> bought = new List<string>();

		/// <summary>Only for tests: from now on a purchase is paid.</summary>
		public static void AnswerPaidForTest () { answersPaid = true; }

		public static void Purchase (string productId, Action<string, bool> onResult) {
			Console.WriteLine("[store] shows the purchase dialog for " + productId);
			if (answersPaid)
				bought.Add(productId);
			onResult(productId, answersPaid);
		}

		public static void Restore (Action<string> onRestored) {
			Console.WriteLine("[store] restores purchases");
			foreach (string productId in bought.ToArray())
				onRestored(productId);
		}
	}
}
