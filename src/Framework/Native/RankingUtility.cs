using UnityEngine;

namespace Client.Framework.Native
{
    public class RankingUtility
	{
		public RankingUtility()
		{
		}
		/// <summary>
		/// Auth, ShowLeaderboardUI and ReportScore have empty bodies, so calls have no effect.
		/// </summary>
		public static void Auth ()
		{
		}
		private static void ProcessAuthentication(bool success) {
			if (success) {
				Debug.Log("Authenticated, checking achievements");
			} else {
				Debug.Log("Failed to authenticate");
			}
		}	
		public static void ShowLeaderboardUI ()
		{
		}
		public static void ReportScore(string leader_board_id = "com_nortaria_xxx_scoreboard0", long score = 0)
		{
		}
	}
}
