// Stand-in for the Google Play Games plug-in: a server auth code for the player signed in through
// Social.localUser, none while nobody is.
using UnityEngine;

namespace GooglePlayGames {
	public class PlayGamesPlatform {
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();

		public string GetServerAuthCode () {
			return Social.localUser.authenticated ? "google-auth:" + Social.localUser.id : null;
		}
	}
}

namespace GooglePlayGames.BasicApi {
	/// <summary>The scripts only name this namespace.</summary>
	public class PlayGamesClientConfiguration {
	}
}
