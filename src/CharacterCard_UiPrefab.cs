/*
 * Character selection card. Setup copies a Character_Asset's icon, name, avatar and ability icon
 * into the UI. It also looks up both starting weapons through AssetManager to show their names and
 * small shop images, and wires the select button. A click then passes the stored Character back
 * through the callback given to Setup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class CharacterCard_UiPrefab : MonoBehaviour
    {
        [Header("# Character Card #")] public Image CharacterIcon_Img;
        public Text Name_Txt;
        public Image Avatar_Img;
        public Image AbilityIcon_Img;

        public Text PrimaryWeaponName_Txt;
        public Image PrimaryWeapon_Img;
        public Text SecondaryWeaponName_Txt;
        public Image SecondaryWeapon_Img;

        [Space(10)] public Button Select_Btn;


        private Action<Character> selectCharacter;
        private Character currentCharacter = Character.Unkown;

        public void Setup(Character_Asset characterData, Action<Character> selectCharacter)
        {
            currentCharacter = characterData.CharacterData.CharacterInfo.Character;
            CharacterIcon_Img.sprite = characterData.Icon_img;
            Name_Txt.text = characterData.CharacterData.CharacterInfo.CharacterName;
            Avatar_Img.sprite = characterData.SelectCharacter_img;
            AbilityIcon_Img.sprite = characterData.Ability.Icon_img;

            // Each weapon id is looked up twice, once for its name and once for its sprite.
            PrimaryWeaponName_Txt.text = AssetManager.Instance.Get_Weapon(characterData.CharacterData.PrimaryWeaponId).WeaponData.Name;
            PrimaryWeapon_Img.sprite = AssetManager.Instance.Get_Weapon(characterData.CharacterData.PrimaryWeaponId).ShopSmall_img;
            SecondaryWeaponName_Txt.text = AssetManager.Instance.Get_Weapon(characterData.CharacterData.SecondaryWeaponId).WeaponData.Name;
            SecondaryWeapon_Img.sprite = AssetManager.Instance.Get_Weapon(characterData.CharacterData.SecondaryWeaponId).ShopSmall_img;

            this.selectCharacter = selectCharacter;

            // The listener is added, not replaced, on every Setup call.
            Select_Btn.onClick.AddListener(SelectCharacter);
        }

        /// <summary>
        /// Invoked by the button; it reports the character captured in Setup.
        /// </summary>
        private void SelectCharacter()
        {
            selectCharacter.Invoke(currentCharacter);
        }
    }
}
