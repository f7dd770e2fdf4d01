/*
 * Runs a thrown grenade. After InitGrenade starts a countdown taken from the grenade asset data,
 * the grenade blows up when the countdown reaches zero, or earlier on touching an object tagged
 * Player or Opponent. The blast gathers each Rigidbody2D within 7.5 units, skips those tagged
 * Money or SoldierTag, and pushes the others away. It then raises a damage event for each Player
 * body and a destroy-effect event at its own position, and removes itself.
 */
using ManagerActorFramework;
using System.Collections.Generic;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class GrenadeActor : Actor<BattlePrefabsManager>
    {
        GrenadeSpawnData _grenadeSpawnData = new GrenadeSpawnData();
        private string _ownerId;

        private float _countdown;
        /// <summary>
        /// _countdownStatus stays false until InitGrenade runs, so a grenade that was never
        /// initialised does not count down.
        /// </summary>
        private bool _countdownStatus, _hasExploded;

        public void InitGrenade(GrenadeSpawnData grenadeSpawnData, string ownerId)
        {
            _grenadeSpawnData = grenadeSpawnData;
            _ownerId = ownerId;
            _countdown = Singleton<AssetManager>.Instance.ItemList.GrenadeAsset.GrenadeData.ExplosionTime;
            _countdownStatus = true;
            _hasExploded = false;
        }
        private void Update()
        {
            if (_countdownStatus == false || _hasExploded == true) return;

            _countdown -= Time.deltaTime;
            if (_countdown <= 0)
                Explode();
        }
        private void Explode()
        {
            GrenadeDestroyProcess();
            _countdownStatus = false;
            _hasExploded = true;
        }
        private void OnCollisionEnter2D(Collision2D obj)
        {
            if (obj.gameObject.tag == "Player" || obj.gameObject.tag == "Opponent")
                GrenadeDestroyProcess();
        }
        private void GrenadeDestroyProcess()
        {
            Collider2D[] objectList = Physics2D.OverlapCircleAll(transform.position, 7.5f);
            // Maps each body already handled to its damage, so a body with several colliders in
            // range is pushed and counted only once; non-Player bodies get 0.
            Dictionary<Rigidbody2D, float> list = new Dictionary<Rigidbody2D, float>();
            foreach (var item in objectList)
            {
                Rigidbody2D itemRg = item.GetComponent<Rigidbody2D>();
                if (itemRg != null)
                {
                    if (list.ContainsKey(itemRg)) continue;
                    if (itemRg.gameObject.tag == "Money" || itemRg.gameObject.tag == "SoldierTag") continue;

                    Vector2 direction = itemRg.transform.position - transform.position;

                    if (itemRg.gameObject.tag != "Player")
                    {
                        // Non-player bodies are pushed straight away from the centre with 1000
                        // times the offset, so a body 2 units away gets twice the push of one 1
                        // unit away.
                        itemRg.AddForce(direction * 1000, ForceMode2D.Force);
                        list.Add(itemRg, 0f);
                    }
                    else
                    {
                        // Damage is 15000 / d^4, never more than the 100 at the centre: 100 up
                        // to about 3.5 units, then d = 4 gives about 58.6 and d = 7.5 about 4.7.
                        float damage = 100f;
                        if (direction.magnitude > 1)
                        {
                            damage = Mathf.Min(damage, (1 / (direction.magnitude * direction.magnitude * direction.magnitude * direction.magnitude)) * 15000);
                        }
                        // The player's push is built another way. Its horizontal part is 20/x of
                        // the horizontal offset, faded by angle and clamped to ±15. Its vertical
                        // part is |1/x| clamped to 1.5, pointing up only when the player is above
                        // the grenade. An offset of (2, 0) gives x = 2, distanceY = -0.5, y = 10
                        // at angle 0, and a push of (10, -0.5) times 1000.
                        bool reverse = direction.y > 0;
                        float x = direction.x;
                        // x between 0 and 0.25 becomes 0.25 and x between -0.25 and 0 becomes
                        // -0.25, so 1/x stays within ±4 and an offset of exactly 0 counts as the
                        // right side.
                        if(direction.x >= 0 && direction.x <= .25f)
                        {
                            x = .25f;
                        }
                        else if(direction.x <= 0 && direction.x > -.25f)
                        {
                            x = -.25f;
                        }
                        float y = 1 / x;

                        float distanceY = (reverse ? 1 : -1) * Mathf.Abs(y);
                        distanceY = Mathf.Clamp(distanceY, -1.5f, 1.5f);

                        y = y * 20f;

                        float _angle = AngleTo(transform.position, itemRg.transform.position);
                        // The angle is 0 to 90 degrees from horizontal, so the horizontal push
                        // fades linearly from full when level to zero straight above or below, and
                        // halves at 45 degrees.
                        y = Mathf.Lerp(y, 0, _angle / 90f);

                        // For an offset of (0.1, 0), x becomes 0.25 and y becomes 80, which is
                        // clamped to 15.
                        y = Mathf.Clamp(y, -15f, 15f);

                        direction = new Vector2(y, distanceY);                      

                        itemRg.AddForce(direction * 1000, ForceMode2D.Force);
                        list.Add(itemRg, damage);
                    }                    
                }
            }

            // Damage events are raised only after every force is applied, one per Player body.
            foreach (var item in list.Keys)
            {
                if (item.tag == "Player")                
                    Push(ManagerEvents.EmitDamageGrenade, GetGrenadeDamageData(list[item]));                
            }

            Push(ManagerEvents.GrenadeDestroyEffect, transform.position, Quaternion.identity);
            DestroyActor(false);
        }

        /// <summary>
        /// Points the vector into the right half-plane whichever side the target is on, so the
        /// result always lies between 0 and 90. A target offset of (-3, 3) gives 45.
        /// </summary>
        private float AngleTo(Vector2 pos, Vector2 target)
        {
            Vector2 direction = Vector2.zero;
            if(target.x > pos.x)
            {
                direction = target - pos;
            }
            else
            {
                direction = pos - target;
            }
            
            return Vector2.Angle(Vector2.right, direction);
        }
        private GrenadeDamageData GetGrenadeDamageData(float damage)
        {
            PosData _newPosData = new PosData();
            _newPosData = _newPosData.Transformation(transform.position);

            // hitDamageData = { ... } has no new, so it sets members on the object
            // GrenadeDamageData already holds. opponentId is the local user id, and the method is
            // ByMe when that user threw the grenade, else Opponent_Grenade.
            GrenadeDamageData _grenadeDamageData = new GrenadeDamageData
            {
                grenadeOwnerId = _ownerId,
                damage = damage,
                hitDamageData =
                {
                    opponentId = Singleton<UserManager>.Instance.userId,
                    getDamageMethods = _ownerId == Singleton<UserManager>.Instance.userId ? GetDamageMethods.ByMe : GetDamageMethods.Opponent_Grenade,
                    damagePos = _newPosData
                }
            };
            return _grenadeDamageData;
        }
    }
}
