/*
 * Kills a player on contact: a 2D collision with a Player-tagged object calls that object's
 * PlayerActor.DeadSewer with the player's position.
 */
using UnityEngine;
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
    public class SewerActor : Actor<BattleManager>
    {
        private void OnCollisionEnter2D(Collision2D obj)
        {
            if (obj.gameObject.tag == "Player")
            {
                obj.gameObject.GetComponent<PlayerActor>().DeadSewer(obj.transform.position);
            }
        }
    }
}
