/*
 * Holds scene-assigned spawn transforms and returns one at random or by index. It returns null
 * when the array is empty or the index lies outside 0 to Length-1.
 */
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class SpawnPointsController : MonoBehaviorHelper<SpawnPointsController>
    {
        [Header("# Spawn Points #")]
        public Transform[] SpawnPoints;
        
        
        public Transform GetRandomSpawnPoint()
        {
            if (SpawnPoints.Length < 1)
            {
                return null;
            }

            // The int overload of Random.Range excludes the maximum, so the result is always a
            // valid index from 0 to Length-1.
            int randomIndex = Random.Range(0, SpawnPoints.Length);
            return SpawnPoints[randomIndex];
        }
        
        public Transform GetSpawnPoint(int index)
        {
            if (SpawnPoints.Length < 1 || index < 0 || index >= SpawnPoints.Length)
            {
                return null;
            }
            
            return SpawnPoints[index];
        }
    }
}
