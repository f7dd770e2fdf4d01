// Stands in for the game's Unity prefabs: each is built once in code with the components and children
// the scripts look up, then marked as an asset that Instantiate copies.
using System;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using TelneMex.BattleMedal;
using UnityEngine;

namespace BattleMedal.Host
{
    public static partial class GameHost
    {
        /// <summary>
        /// The prefabs by the asset field they fill ("Pistol.Bullet_Obj" for a category's own).
        /// </summary>
        public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// Builds a parentless object, passes it to EngineHost.MakePrefab and registers the
        /// returned object under key, or under name when no key is given. A later call with the
        /// same key replaces the entry. Keys follow the lookups in FillBlanks, which tries
        /// "owner.field" and then "field". For example, the Pistol bullet is stored as
        /// "Pistol.Bullet_Obj", so an asset named Pistol gets its own bullet rather than a shared
        /// one.
        /// </summary>
        private static GameObject Prefab(string name, string tag = null, string key = null)
        {
            GameObject go = EngineHost.MakePrefab(Obj(name, null, 0f, 0f, tag));
            Prefabs[key ?? name] = go;
            return go;
        }

        private static void BuildPrefabs()
        {
            // Start calls this on every run, so the dictionary is emptied first and every entry
            // below is registered again.
            Prefabs.Clear();
            Prefab("GroundContact_Effect").AddComponent<Destroyer>();
            Prefab("EffectObj").AddComponent<Effect>();
            Prefab("Sound_Prefab").AddComponent<SoundActor>();
            foreach (string loot in new[] { "Coin_Prefab", "SoldierTag_Prefab" })
            {
                // The same body, box and LootActor serve both loot kinds; only the tag differs,
                // "Money" for coins and "SoldierTag" for tags.
                GameObject go = Prefab(loot, loot == "Coin_Prefab" ? "Money" : "SoldierTag");
                Body(go);
                Box(go, 0.4f, 0.4f);
                go.AddComponent<LootActor>();
            }
            GameObject ability = Prefab("AbilityObj", "Ability");
            Body(ability);
            Box(ability, 0.6f, 0.6f);
            ability.AddComponent<AbilityActor>();
            GameObject grenade = Prefab("Grenade_Obj", "Grenade");
            grenade.AddComponent<GrenadeActor>();
            Box(grenade, 0.3f, 0.3f);
            // Each category registers three prefabs under "Category.Field" keys, for example
            // "Smg.Muzzle_Obj".
            foreach (string category in new[] { "Pistol", "Shotgun", "Smg", "Lmg", "Sniper" })
            {
                GameObject bullet = Prefab(category + "_Bullet", "Bullet", category + ".Bullet_Obj");
                // A gravity scale of 0 lets the bullet keep its flight line, while shells below
                // fall with the default scale of 1.
                Body(bullet, 0f);
                Box(bullet, 0.3f, 0.1f);
                bullet.AddComponent<BulletActor>();
                Prefab(category + "_Muzzle", null, category + ".Muzzle_Obj").AddComponent<MuzzleActor>();
                GameObject shell = Prefab(category + "_Shell", "Shell", category + ".Shell_Obj");
                Body(shell);
                Box(shell, 0.15f, 0.08f);
                shell.AddComponent<ShellActor>();
            }
            GameObject card = Prefab("CharacterCard_UiPrefab");
            // Wire adds a child per field name and assigns it to the card's field as the object,
            // its transform or a new component of the field's type.
            Wire(card.AddComponent<CharacterCard_UiPrefab>(), card.transform, "CharacterIcon_Img", "Name_Txt", "Avatar_Img", "AbilityIcon_Img",
                "PrimaryWeaponName_Txt", "PrimaryWeapon_Img", "SecondaryWeaponName_Txt", "SecondaryWeapon_Img", "Select_Btn");
            foreach (string row in new[] { "LeaderboardPlayerItem_Obj", "LeaderboardPlayerSpecialItem_Obj" })
            {
                GameObject item = Prefab(row);
                Wire(item.AddComponent<LeaderboardPlayer_Item>(), item.transform, "Order_Txt", "Nickname_Txt", "Score_Txt");
            }
            GameObject player = Character("Player_Prefab", "Player", typeof(PlayerActor), false);
            player.AddComponent<CinemachineImpulseSource>();
            // Opponents get a kinematic body and a health actor flagged isOpponent; the player and
            // the bot use dynamic bodies.
            Character("Opponent_Prefab", "Opponent", typeof(OpponentActor), true).GetComponent<CharacterHealthActor>().isOpponent = true;
            Character("Bot_Prefab", "Bot", typeof(BotActor), false);
        }

        /// <summary>
        /// A character: body and capsule, the actor (RequireComponent brings the CharacterManager set),
        /// tagged body parts, the ground and node checks below the feet, the aiming hand with the weapon,
        /// its spawn points and arms, each linked to the fields of that name.
        /// </summary>
        private static GameObject Character(string name, string tag, Type actor, bool kinematic)
        {
            GameObject root = Prefab(name, tag);
            // The root goes on the Characters layer, and the actor is added after the body and
            // capsule exist.
            root.layer = LayerMask.NameToLayer("Characters");
            Body(root, 1f, kinematic);
            CapsuleCollider2D capsule = root.AddComponent<CapsuleCollider2D>();
            capsule.size = new Vector2(0.3f, 2f);
            root.AddComponent(actor);
            Transform body = Obj("CharacterBody", root.transform).transform;
            GameObject[] parts =
            {
                Part("Head", body, 0.6f, 0.6f, BodyPart.Head, tag),
                Part("Body", body, 0f, 0.7f, BodyPart.Body, tag),
                Part("Leg", body, -0.7f, 0.6f, BodyPart.Leg, tag)
            };
            GameObject hand = Obj("RightHand", body, 0.1f, 0.3f);
            GameObject weapon = Obj("Weapon", hand.transform, 0.3f, 0f);
            GameObject bulletSpawn = Obj("BulletSpawnPoint", weapon.transform, 0.6f, 0.05f);
            // The order here is load-bearing: Skip(7) relies on it, and so does links[9], which
            // must be SecondArmL.
            var links = new List<GameObject>
            {
                Obj("GroundCheck", root.transform, 0f, -1.1f), Obj("nodeCheck", root.transform, 0f, -0.74f), body.gameObject,
                parts[0], parts[1], bulletSpawn, Obj("ShellSpawnPoint", weapon.transform, 0.1f, 0.05f),
                Obj("Weapon_Img", weapon.transform), Obj("ArmL", body, 0.1f, 0.2f), Obj("SecondArmL", weapon.transform, 0.3f, -0.05f)
            };
            // Only items 7 to 9, namely Weapon_Img, ArmL and SecondArmL, get a SpriteRenderer;
            // Head and Body already have one from Part.
            foreach (GameObject go in links.Skip(7))
            {
                go.AddComponent<SpriteRenderer>();
            }
            // Each object is linked by its own name, so any root component field named
            // "GroundCheck", "CharacterBody" and so on receives it.
            links.ForEach(go => Link(root, go));
            // These objects also fill fields whose names differ from the object names.
            Link(root, parts[0], "HeadObj");
            Link(root, hand, "RightHandObj");
            Link(root, weapon, "WeaponObj");
            Link(root, bulletSpawn, "BulletSpawnObj");
            Link(root, links[9], "Second_ArmL");
            // Linking the root to itself fills capsuleCollider2d with the root's
            // CapsuleCollider2D, the first component that matches the field type.
            Link(root, root, "capsuleCollider2d");
            // BuildPrefabs registers GroundContact_Effect before any Character call, so this
            // lookup finds it.
            Link(root, Prefabs["GroundContact_Effect"], "GroundContact_Effect");
            // The array is kept in Head, Body, Leg order.
            root.GetComponent<CharacterCollisionActor>().BodyPartActors = parts.Select(p => p.GetComponent<BodyPartActor>()).ToArray();
            return root;
        }

        private static GameObject Part(string name, Transform parent, float y, float size, BodyPart part, string tag)
        {
            GameObject go = Obj(name, parent, 0f, y, tag);
            // The part is scaled uniformly in x and y by size and carries the character's own tag.
            go.transform.localScale = new Vector3(size, size, 1f);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<BodyPartActor>().Part = part;
            return go;
        }
    }
}
