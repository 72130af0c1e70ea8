// Stand-in for the Google Play Games plug-in: no Play services here. Configuration and activation
// are kept and printed; sign-in and leaderboards are Social's local stand-in.
using System;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static bool debugLog;
		public static bool DebugLogEnabled { get { return debugLog; } set { debugLog = value; Console.WriteLine ("play games: debug log " + value); } }
		public static void InitializeInstance (BasicApi.PlayGamesClientConfiguration configuration) { Console.WriteLine ("play games: configured"); }
		public static void Activate () { Console.WriteLine ("play games: activated"); }
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build () { return new PlayGamesClientConfiguration (); }
		}
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation { }
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration { }
}
