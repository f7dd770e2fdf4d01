/*
 * Drives a character inventory panel. The four character buttons open it and the back button hides
 * it. InitInventory records a chosen character, and the per-character methods each call it with a
 * fixed value. Add_PistolCategory lists every pistol weapon from the asset manager as a spawned
 * item under the spawn point.
 */
using System.Collections.Generic;
using ManagerActorFramework;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class InventoryUiActor : Actor<InventoryManager>
    {
        [Header("# Inventory Panel #")]
        public GameObject Inventory_Panel;
        public Transform Inventory_SpawnPoint;
        public GameObject Inventory_WeaponItem;
        public GameObject Inventory_EmptyItem;

        /// <summary>
        /// Stays Character.Unkown until InitInventory stores a choice.
        /// </summary>
        Character selectedCharacter = Character.Unkown;
        [Space(10)]
        public Sprite Selected_sprite, Unselected_sprite;

        [Header("Character Section")]
        public Button Back_Btn;
        public Text CharacterName_Txt;
        public Image CharacterIcon_Img;
        public Image CharacterAvatar_Img;

        [Header("Character Btns")]
        public Button Jeff_Btn;
        public Button Ozy_Btn;
        public Button Nero_Btn;
        public Button Bob_Btn;

        [Header("Primary Weapon")]
        public Button PrimaryWeapon_Btn;
        public Text PrimaryWeapon_TimeTxt;
        public Image PrimaryWeapon_MainImg;
        public Image PrimaryWeapon_NameTxt;

        [Header("Secondary Weapon")]
        public Button SecondaryWeapon_Btn;
        public Text SecondaryWeapon_TimeTxt;
        public Image SecondaryWeapon_MainImg;
        public Image SecondaryWeapon_NameTxt;

        [Header("Selected Weapon Section")]
        public Button SelectedWeapon_BuyBtn;
        public Button SelectedWeapon_EquipBtn;
        public Image SelectedWeapon_MainImg;
        public Image SelectedWeapon_NameTxt;

        [Header("Selected Weapon Features")]
        public Image Damage_img;
        public Image Speed_img;
        public Image Recoil_img;
        public Image Accuracy_img;
        public Image RateOfFire_img;
        public Image Distance_img;
        public Text Ammo_Txt;
        public Text Level_Txt;

        private List<GameObject> _spawnedItems = new List<GameObject>();

        /// <summary>
        /// The listeners added here only show or hide the panel and do not change
        /// selectedCharacter.
        /// </summary>
        private void Start()
        {
            Back_Btn.onClick.AddListener(Back_BtnClick);

            Jeff_Btn.onClick.AddListener(OpenInventory);
            Ozy_Btn.onClick.AddListener(OpenInventory);
            Nero_Btn.onClick.AddListener(OpenInventory);
            Bob_Btn.onClick.AddListener(OpenInventory);
        }
        /// <summary>
        /// Hiding the panel leaves the spawned items and the selected character as they are.
        /// </summary>
        private void Back_BtnClick() => Inventory_Panel.SetActive(false);
        private void OpenInventory() => Inventory_Panel.SetActive(true);
        public void Jeff_Inventory() => InitInventory(Character.JEFF);
        public void Ozy_Inventory() => InitInventory(Character.OZY);
        public void Nero_Inventory() => InitInventory(Character.NERO);
        public void Bob_Inventory() => InitInventory(Character.BOB);
        public void InitInventory(Character character)
        {
            // The choice is stored before the switch, so any Character value is kept, including
            // ones with no case.
            selectedCharacter = character;

            switch (selectedCharacter)
            {
                case Character.JEFF:

                    break;
                case Character.OZY:

                    break;
                case Character.NERO:

                    break;
                case Character.BOB:

                    break;
            }
        }
        public void Add_PistolCategory()
        {
            foreach (var weapon in Singleton<AssetManager>.Instance.ItemList.Pistol_Category.Weapons)
            {
                // Created at the origin, then parented with worldPositionStays false so its prefab
                // position, rotation and scale are taken relative to the spawn point.
                GameObject newWeaponItem = Instantiate(Inventory_WeaponItem, Vector3.zero, Quaternion.identity);
                // Each item is named after its weapon's Name, so two pistols with the same name
                // give two objects of that name.
                newWeaponItem.name = weapon.WeaponData.Name;
                newWeaponItem.transform.SetParent(Inventory_SpawnPoint.transform, false);
                // Each call appends a full new set of pistol items to _spawnedItems.
                _spawnedItems.Add(newWeaponItem);
            }
        }
        public void Add_ShotgunCategory()
        {

        }
        public void Add_SmgCategory()
        {

        }
        public void Add_LmgCategory()
        {

        }
        public void Add_SniperCategory()
        {

        }
        public void Equip_BtnClick()
        {

        }
        public void Clicked(Inventory_WeaponData data)
        {

        }
    }
}
