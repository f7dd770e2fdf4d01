/*
 * An actor attached to CharacterManager with no fields or behavior of its own.
 */
using BattleMedal.ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class CharacterSoundActor : Actor<CharacterManager>
    {
        public CharacterSoundActor()
        {

        }

    }
}
