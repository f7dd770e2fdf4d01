/*
 * Holds battle state in six string-keyed dictionaries: players, daily leaderboard entries, ability
 * items, loot items, reproducible items and elevators. Each starts empty. Nothing here ties a key
 * to an item's own itemId.
 */
using System.Collections.Generic;

namespace TelneMex.BattleMedal
{
    public class GameStatus
    {
        public Dictionary<string, PlayerData> playersInBattle = new Dictionary<string, PlayerData>();
        public Dictionary<string, Leaderboard_PlayerData> dailyLeaderboard = new Dictionary<string, Leaderboard_PlayerData>();
        public Dictionary<string, AbilityItem> abilityItems = new Dictionary<string, AbilityItem>();
        public Dictionary<string, LootItem> lootItems = new Dictionary<string, LootItem>();
        public Dictionary<string, ReproducibleItem> reproducibleItems = new Dictionary<string, ReproducibleItem>();
        public Dictionary<string, ElevatorItem> elevators = new Dictionary<string, ElevatorItem>();
    }
}
