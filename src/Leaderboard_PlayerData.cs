/// <summary>
/// Leaderboard entry of a nickname and an integer score, declared in the global namespace.
/// </summary>
public class Leaderboard_PlayerData
{
    public string nickname { get; set; }
    public int score { get; set; }
}
