// Stands in for Unity's asset database: reads src/Assets.json into the game's ScriptableObject classes
// and gives the sprites, clips, textures and prefabs they reference blank objects or the host's prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using TelneMex.BattleMedal;
using UnityEngine;

namespace BattleMedal.Host
{
    public static partial class GameHost
    {
        /// <summary>
        /// The loaded asset fields, copied into every scene's AssetManager.
        /// </summary>
        private static AssetManager _assets;

        /// <summary>
        /// Fills an unattached AssetManager from the data file: its fields are named as the asset classes' own.
        /// </summary>
        private static void LoadAssets()
        {
            _assets = new AssetManager();
            JsonConvert.PopulateObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets.json")), _assets);
            _assets.PrefabList = new PrefabList_Asset { name = "PrefabList" };
            AssetHandler_Asset items = _assets.ItemList;
            foreach (WeaponCategory_Asset category in new[] { items.Pistol_Category, items.Shotgun_Category, items.Smg_Category, items.Lmg_Category, items.Sniper_Category })
            {
                category.Weapons = items.AllWeapons.Select(w => w.AssetObj).Where(w => w.WeaponData.WeaponType == category.Category).ToList();
            }
            var seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
            foreach (FieldInfo field in typeof(AssetManager).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                FillBlanks(field.GetValue(_assets), seen);
            }
        }

        /// <summary>
        /// Gives each null Sprite, AudioClip or Texture2D field a blank named "owner.field", and each null
        /// GameObject field the prefab registered as "owner.field" or "field"; walks into nested assets and lists.
        /// </summary>
        private static void FillBlanks(object node, HashSet<object> seen)
        {
            if (node == null || !seen.Add(node))
            {
                return;
            }
            if (node is IList list)
            {
                foreach (object item in list)
                {
                    FillBlanks(item, seen);
                }
                return;
            }
            string owner = node is UnityEngine.Object asset && !string.IsNullOrEmpty(asset.name) ? asset.name + "." : "";
            foreach (FieldInfo field in node.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType;
                object value = field.GetValue(node);
                if (value == null && (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Texture2D)))
                {
                    var blank = (UnityEngine.Object)Activator.CreateInstance(type);
                    blank.name = owner + field.Name;
                    field.SetValue(node, blank);
                }
                else if (value == null && type == typeof(GameObject))
                {
                    field.SetValue(node, Prefabs.GetValueOrDefault(owner + field.Name) ?? Prefabs.GetValueOrDefault(field.Name));
                }
                else if (value is IList || value != null && type.Namespace == typeof(AssetManager).Namespace)
                {
                    FillBlanks(value, seen);
                }
            }
        }

        /// <summary>
        /// Gives a scene's AssetManager the loaded assets.
        /// </summary>
        private static AssetManager Assets(GameObject go)
        {
            AssetManager manager = go.AddComponent<AssetManager>();
            foreach (FieldInfo field in typeof(AssetManager).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                field.SetValue(manager, field.GetValue(_assets));
            }
            return manager;
        }
    }
}
