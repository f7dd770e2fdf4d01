/*
 * Flies a fired bullet and ends it on impact. InitBullet stores the bullet data, owner id and
 * facing, then Setup sets the Rigidbody2D velocity along the bullet's rotation. The collision and
 * trigger handlers filter hits by tag and owner. An opponent body-part hit also builds and pushes
 * damage data, and each accepted hit pushes BulletDestroyProcess with the hit position and
 * destroys the actor.
 */
using UnityEngine;
using BattleMedal.ManagerActorFramework;
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class BulletActor : Actor<BattlePrefabsManager>
    {
        #region Variables

        private string _ownerId;
        private bool _facingRight;
        private BulletData _bulletData = new BulletData();

        #endregion

        #region Destroy 

        private Rigidbody2D Rb;
        private bool _destructionStatus;
        private float _destructionTime;
        private float _timer;
        #endregion

        public void InitBullet(BulletData bulletData , string ownerId, bool facingRight) 
        {
            // A null payload skips Setup, so the bullet keeps its default data and gets no
            // velocity.
            if (bulletData == null)
            {
                Debug.LogError("BulletData is null!");
                return;
            }

            _bulletData = bulletData;
            _ownerId = ownerId;
            _facingRight = facingRight;
            Setup();
        }

        private void Setup()
        {
            // Direction is the unit vector of the z rotation, flipped when facing left: z = 30°
            // facing left gives (-0.87, -0.5), which is then scaled by Speed.
            float angle = transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
            float x = Mathf.Cos(angle);
            float y = Mathf.Sin(angle);
            Vector2 velocity = new Vector2(x, y);
            velocity *= (_facingRight ? 1 : -1);

            Rb = GetComponent<Rigidbody2D>();
            Rb.velocity = velocity * _bulletData.BulletStatistic.Speed;
        }

        private void Update()
        {
            // Once flagged, elapsed time builds up each frame, and the bullet is destroyed at its
            // own position when it reaches _destructionTime.
            if (_destructionStatus)
            {
                _timer += Time.deltaTime;

                if (_timer >= _destructionTime)
                {
                    BulletDestroyProcess("Destruction", transform);
                    _destructionStatus = false;
                    _timer = 0f;
                }
            }
        }

        #region Triggers

        private void OnCollisionEnter2D(Collision2D obj)
        {
            if (obj.gameObject.tag == "Wall" || obj.gameObject.tag == "Platform" || obj.gameObject.tag == "Obstacle" ||
                obj.gameObject.tag == "ground")
            {
                BulletDestroyProcess(obj.gameObject.tag, transform);
            }
        }

        private void OnTriggerEnter2D(Collider2D obj)
        {
            // A bullet owned by the local user ignores Player-tagged hits. Any other bullet is
            // destroyed at that collider's position, and this branch sends no damage.
            if (obj.gameObject.tag == "Player")
            {
                if (Singleton<UserManager>.Instance.userId == _ownerId)
                {
                    return;
                }

                BulletDestroyProcess(obj.gameObject.tag, obj.transform);
            }
            
            if (obj.gameObject.tag == "Opponent")
            {
                // Every Opponent-tagged collider needs a BodyPartActor, or GetComponent returns
                // null and reading OwnerId throws. A hit on a part owned by the shooter is
                // ignored.
                string opponentId = obj.gameObject.GetComponent<BodyPartActor>().OwnerId;

                if (opponentId == _ownerId)
                {
                    return;
                }

                BodyPart part = obj.gameObject.GetComponent<BodyPartActor>().Part;
                SendDamageData(GetBulletDamageData(opponentId , part));

                BulletDestroyProcess(obj.gameObject.tag, obj.transform);
            }
        }

        #endregion

        private void BulletDestroyProcess(string reason, Transform opponentTransform)
        {
            Push(ManagerEvents.BulletDestroyProcess, reason, _bulletData.BulletType, opponentTransform.position,
                opponentTransform.rotation, _facingRight);
            DestroyActor();
        }
        
        //-- Server
        private void SendDamageData(BulletDamageData data)
        {
            // Only the client whose user fired the bullet pushes the damage event.
            if (_ownerId != Singleton<UserManager>.Instance.userId) return;
            Push(ManagerEvents.EmitDamageBullet, data);
        }

        //-- Server
        private BulletDamageData GetBulletDamageData(string opponentId , BodyPart part)
        {
            PosData damagePos = new PosData();
            damagePos = damagePos.Transformation(transform.position);

            // The nested initializer has no new, so it sets members on the hitDamageData object
            // that BulletDamageData already holds; its constructor must create that object.
            var data = new BulletDamageData()
            {
                hitDamageData = { 
                    opponentId = opponentId,
                    getDamageMethods = GetDamageMethods.Opponent_Bullet,
                    damagePos = damagePos
                },
                bodyPart = part,
                bulletData = _bulletData
            };
            return data;
        }
    }
}
