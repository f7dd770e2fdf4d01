/*
 * Marks one body part of a character. InitCollider records the owner id and adds a trigger polygon
 * collider; a bullet that hits the part reads OwnerId and Part from it.
 */
using BattleMedal.ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class BodyPartActor : Actor<CharacterManager>
    {
        #region Variables

        public string OwnerId { get; private set; }

        [Header("# Body Part ? #")]
        public BodyPart Part = BodyPart.Unkown;

        #endregion

        public void InitCollider(string ownerId)
        {
            OwnerId = ownerId;
            PolygonCollider2D collider = gameObject.AddComponent<PolygonCollider2D>();
            collider.isTrigger = true;
        }

    }

}
