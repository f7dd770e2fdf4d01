namespace TelneMex.BattleMedal
{
    /// <summary>
    /// Sent on "battle_join" and "player_respawn": the character to play.
    /// </summary>
    [System.Serializable]
    public class JoinBattleData
    {
        public Character character;
    }
}
