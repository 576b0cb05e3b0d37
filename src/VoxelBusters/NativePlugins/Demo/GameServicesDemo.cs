/*
 * Game-services demo screen on the disabled-feature base. It declares leaderboard and achievement
 * selection state: a time scope, a 20-result score limit, and identifier lists.
 */
namespace VoxelBusters.NativePlugins.Demo {
    public class GameServicesDemo : NPDisabledFeatureDemo {
        [UnityEngine.HeaderAttribute("Leaderboard Properties")]
        [UnityEngine.SerializeField]
        private eLeaderboardTimeScope m_timeScope;
        private Leaderboard m_curLeaderboard;
        private string m_curLeaderboardGID;
        private string m_curAchievementGID;
        [UnityEngine.SerializeField]
        private int m_maxScoreResults = 20;
        /// <summary>
        /// Starting at -1 with an empty list means the index points at no entry.
        /// </summary>
        private int m_curLeaderboardGIDIndex = -1;
        private string[] m_leaderboardGIDList = new string[0];
        private int m_curAchievementGIDIndex = -1;
        private string[] m_achievementGIDList = new string[0];
    }
}
