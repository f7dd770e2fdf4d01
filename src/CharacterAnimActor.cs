/*
 * Forwards trigger, bool and float parameter changes to the assigned Animator by parameter id.
 * Anim must be set in the Inspector, or every call throws.
 */
using BattleMedal.ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class CharacterAnimActor : Actor<CharacterManager>
    {
        public Animator Anim;

        public CharacterAnimActor()
        {

        }

        #region Anim

        public void SetTrigger(int id)
        {
            Anim.SetTrigger(id);
        }

        public void SetBool(int id, bool value)
        {
            Anim.SetBool(id, value);
        }

        public void SetFloat(int id, float value)
        {
            Anim.SetFloat(id, value);
        }



        #endregion
    }

}
