/*
 * Effect object that removes itself destroyTime seconds after Setup is called.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class Effect : MonoBehaviour
    {
        public void Setup(float destroyTime)
        {
            Destroy(gameObject, destroyTime);
        }
    }
}
