// Stand-in for the Google Play Games plug-in: a sign-in service that is not here. It takes the calls
// that GarageController makes and does nothing more; Social.localUser.Authenticate answers false.
namespace GooglePlayGames.BasicApi {
	public class PlayGamesClientConfiguration {
		public class Builder {
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames {
	public class PlayGamesPlatform {
		public static bool DebugLogEnabled;

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { }

		public static void Activate() { }
	}
}
