/*
 * Makes a physics object explode once when a collider tagged Bullet or Grenade hits it. Each
 * Rigidbody2D found on colliders within 7.5 units gets a push and a damage value that depends on
 * its distance. After the push, a grenade damage event goes out only for bodies tagged Player. A
 * destroy effect is pushed at the explosive's position before the actor removes itself.
 */
using System.Collections.Generic;
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class ExplosiveActor : Actor<BattlePrefabsManager>
    {

        /// <summary>
        /// Set by the first blast, so any later call returns at once and the blast runs only once.
        /// </summary>
        bool inProcess;

        private void OnCollisionEnter2D(Collision2D obj)
        {
            if (obj.gameObject.tag == "Bullet" || obj.gameObject.tag == "Grenade")
            {
                ExplosiveDestroyProcess();
            }
        }

        void ExplosiveDestroyProcess()
        {

            if (inProcess)
                return;

            inProcess = true;

            Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, 7.5f);
            // Keyed by rigidbody so that a body with several overlapping colliders is pushed and
            // damaged only once. The value is that body's damage.
            Dictionary<Rigidbody2D, float> explodedPlayers = new Dictionary<Rigidbody2D, float>();

            foreach (var col in colliders)
            {
                Rigidbody2D r2d = col.GetComponent<Rigidbody2D>();
                if (r2d != null)
                {
                    if (explodedPlayers.ContainsKey(r2d))
                    {
                        continue;
                    }
                    Vector2 dir = r2d.transform.position - transform.position;
                    // 15000/d⁴, never more than the 100 at the centre: 100 up to about 3.5 units,
                    // then d=5 gives 24 and d=7.5 gives about 4.7.
                    float damage = 100f;
                    if (dir.magnitude > 1)
                        damage = Mathf.Min(damage, (1 / (dir.magnitude * dir.magnitude * dir.magnitude * dir.magnitude)) * 15000f);


                    bool isAbove = dir.y > 0;

                    // Worked example: an offset of (2, 1) gives x 0.5 and y 0.5. x becomes 10, the
                    // angle is about 26.6 degrees, the lerp leaves about 7.05, and the force is
                    // about (7050, 500). y keeps only the sign of the vertical offset.
                    float x = 1 / dir.x;
                    float y = (isAbove ? 1 : -1) * Mathf.Abs(x);

                    y = Mathf.Clamp(y, -1.5f, 1.5f);
                    x *= 20f;

                    float angle = AngleTo(transform.position, r2d.transform.position);
                    x = Mathf.Lerp(x, 0, angle / 90f);
                    x = Mathf.Clamp(x, -15f, 15);

                    dir = new Vector2(x, y);

                    r2d.AddForce(dir * 1000f, ForceMode2D.Force);
                    explodedPlayers.Add(r2d, damage);
                }
            }

            // Every body in range was pushed, but damage events are sent only for those tagged
            // Player.
            foreach (var playerRb in explodedPlayers.Keys)
            {
                if (playerRb.tag == "Player")
                {
                    Push(ManagerEvents.EmitDamageGrenade, GetGrenadeDamageData(explodedPlayers[playerRb], playerRb.transform));
                }
            }

            Push(ManagerEvents.GrenadeDestroyEffect, transform.position, Quaternion.identity);
            DestroyActor(false);
        }

        /// <summary>
        /// Mirrors the offset so that it points rightward, which keeps the result between 0 and 90
        /// degrees for the angle / 90 lerp.
        /// </summary>
        float AngleTo(Vector2 pos, Vector2 target)
        {
            Vector2 dir = Vector2.zero;
            if (target.x > pos.x)
                dir = target - pos;
            else
                dir = pos - target;

            return Vector2.Angle(Vector2.right, dir);
        }

        GrenadeDamageData GetGrenadeDamageData(float damage, Transform playerTransform)
        {
            PosData transformPos = new PosData();
            // Transformation returns a new PosData built from the explosive's position. The first
            // instance only serves as the receiver.
            transformPos = transformPos.Transformation(transform.position);

            return new GrenadeDamageData()
            {
                hitDamageData =
                {
                    opponentId = Singleton<UserManager>.Instance.userId,
                    damagePos = transformPos
                },
                damage = damage
            };
        }
    }
}
