/*
 * Pairs a user id with a leaderboard entry that is created empty.
 */
namespace TelneMex.BattleMedal
{
    public class ExportScoreData
    {
        public string userId { get; set; }
        public Leaderboard_PlayerData leaderboardPlayerData = new Leaderboard_PlayerData();
    }
}
