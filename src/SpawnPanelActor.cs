/*
 * Runs the spawn panel for both first spawn and respawn. A SelectCharacter event opens the
 * first-spawn section and a ShowRespawnPanel event opens the respawn section. firstSpawn records
 * which one was opened, so the shared spawn button pushes either a battle-join or a respawn event
 * carrying joinBattleData. The change-character button toggles a card list built from
 * AssetManager's characters. The chosen character fills the current-character display and every
 * other character gets a card; clicking a card stores that character and rebuilds the list.
 */
using System.Collections.Generic;
using ManagerActorFramework;
using TelneMex.BattleMedal.SocketIO;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class SpawnPanelActor : Actor<BattleManager>
    {
        [Header("# Panels #")] 
        public GameObject MainSpawn_Panel;
        public GameObject FirstSpawnSection;
        public GameObject RespawnSection;
        public GameObject SelectCharacterSection;
        
        [Header("First Spawn Section")]
        public Button Spawn_Btn;
        public Text SpawnBtn_Txt;
        
        [Header("Respawn Section")]
        public Button Respawn_Btn;
        public Text RespawnBtn_Txt;
        
        [Header("# Character Card Spawn Point #")]
        public Transform CharacterCard_SpawnPoint;
        
        [Header("# Current Character #")]
        public Text CC_Name_Txt;
        public Image CC_Icon_Img;
        public Image CC_Avatar_Img;
        [Space(10)]
        public Image CC_AbilityIcon_Img;
        [Space(10)]
        public Image CC_PrimaryWeapon_Img;
        public Text CC_PrimaryWeaponName_Txt;
        public Image CC_SecondaryWeapon_Img;
        public Text CC_SecondaryWeaponName_Txt;
        [Space(10)]
        public Button ChangeCharacter_Btn;

        /// <summary>
        /// False until a SelectCharacter event arrives. It decides which section reappears after
        /// choosing a character and which event the spawn button pushes.
        /// </summary>
        private bool firstSpawn;
        /// <summary>
        /// A single instance that is reused for every join and respawn push; its character field
        /// always holds the current selection.
        /// </summary>
        private JoinBattleData joinBattleData = new JoinBattleData();
        /// <summary>
        /// Cards instantiated for the characters that are not selected; they are destroyed and
        /// rebuilt whenever the selection changes.
        /// </summary>
        private List<GameObject> spawnedCharacterCards = new List<GameObject>();
        
        
        private void Start()
        {
            Listen(true);

            // JEFF is set before the cards are built, so the list starts without JEFF and picking
            // JEFF again later causes no rebuild.
            joinBattleData.character = Character.JEFF;
            SpawnCharacterCards(Character.JEFF);
        }
        
        private void Listen(bool status)
        {
            if(status)
            {
                // The two events come from different managers: character selection from
                // BattleManager, respawn from PlayerManager.
                Singleton<BattleManager>.Instance.Subscribe(ManagerEvents.SelectCharacter, SelectCharacter);
                Singleton<PlayerManager>.Instance.Subscribe(ManagerEvents.ShowRespawnPanel, ShowRespawnPanel);
                
                Spawn_Btn.onClick.AddListener(Spawn_BtnClick);
                // Spawn and respawn share one handler; firstSpawn decides which event it pushes.
                Respawn_Btn.onClick.AddListener(Spawn_BtnClick);
                ChangeCharacter_Btn.onClick.AddListener(ChangeCharacter_BtnClick);
            }
            else
            {
                // Removes exactly the delegates added above, so Listen(true) and Listen(false)
                // stay paired.
                Singleton<BattleManager>.Instance.Unsubscribe(ManagerEvents.SelectCharacter, SelectCharacter);
                Singleton<PlayerManager>.Instance.Unsubscribe(ManagerEvents.ShowRespawnPanel, ShowRespawnPanel);
                
                Spawn_Btn.onClick.RemoveListener(Spawn_BtnClick);
                Respawn_Btn.onClick.RemoveListener(Spawn_BtnClick);
                ChangeCharacter_Btn.onClick.RemoveListener(ChangeCharacter_BtnClick);
            }
        }

        private void SelectCharacter(params object[] args)
        {
            firstSpawn = true;
            MainSpawn_Panel.SetActive(true);
            FirstSpawnSection.SetActive(true);
            RespawnSection.SetActive(false);
            SelectCharacterSection.SetActive(false);
        }
        
        private void ShowRespawnPanel(params object[] args)
        {
            firstSpawn = false;
            MainSpawn_Panel.SetActive(true);
            FirstSpawnSection.SetActive(false);
            RespawnSection.SetActive(true);
            SelectCharacterSection.SetActive(false);
        }

        public void ChangeCharacter_BtnClick()
        {
            // activeSelf is read before the list is flipped, which makes this toggle between the
            // list and the section matching firstSpawn. Example: list hidden and firstSpawn true
            // gives first-spawn off, respawn off, list on. Pressing again gives first-spawn on,
            // respawn off, list off.
            FirstSpawnSection.SetActive(firstSpawn && SelectCharacterSection.activeSelf);
            RespawnSection.SetActive(!firstSpawn && SelectCharacterSection.activeSelf);
            SelectCharacterSection.SetActive(!SelectCharacterSection.activeSelf);
        }

        public void SelectedCharacter(Character selectedCharacter)
        {
            // After a pick, the panel returns to whichever section was open before the list was
            // shown.
            FirstSpawnSection.SetActive(firstSpawn);
            RespawnSection.SetActive(!firstSpawn);
            SelectCharacterSection.SetActive(false);
            
            // Choosing the character that is already selected only closes the list; the cards are
            // not rebuilt.
            if (joinBattleData.character != selectedCharacter)
            {
                joinBattleData.character = selectedCharacter;
                
                SpawnCharacterCards(selectedCharacter);
            }
        }

        private void Spawn_BtnClick() // Spawn and Respawn Button
        {
            // The panel is hidden before the join or respawn event is pushed.
            MainSpawn_Panel.SetActive(false);
            
            if (firstSpawn)
                Push(ManagerEvents.EmitBattleJoin, joinBattleData);
            else
                Push(ManagerEvents.EmitPlayerRespawn, joinBattleData);
        }
        
        private void DestroySpawnedCards()
        {
            if (spawnedCharacterCards.Count > 0)
            {
                // Destroy removes the objects at the end of the frame, but the list is cleared
                // now, so the next build starts from an empty list.
                foreach (GameObject card in spawnedCharacterCards)
                    Destroy(card);
                spawnedCharacterCards.Clear();
            }
        }
        
        public void SpawnCharacterCards(Character selectedCharacter)
        {
            DestroySpawnedCards();
            
            // Each asset either fills the current-character display or gets a card. If no asset
            // matches the selection, the display keeps its previous contents.
            foreach(var character in Singleton<AssetManager>.Instance.Characters)
            {
                if (character.CharacterData.CharacterInfo.Character == selectedCharacter)
                    UpdateCurrentCharacterCard(character);
                else
                    SpawnCharacterCard(character);
            }
        }
        
        private void SpawnCharacterCard(Character_Asset characterData)
        {
            GameObject card = Instantiate(Singleton<AssetManager>.Instance.PrefabList.CharacterCard_UiPrefab);
            
            spawnedCharacterCards.Add(card);
            card.name = characterData.CharacterData.CharacterInfo.CharacterName;
            // Passing false for worldPositionStays keeps the prefab's local layout under the spawn
            // point.
            card.transform.SetParent(CharacterCard_SpawnPoint, false);

            CharacterCard_UiPrefab characterCard = card.GetComponent<CharacterCard_UiPrefab>();
            // The card reports its own character back, and that character flows into
            // SelectedCharacter.
            characterCard.Setup(characterData, (Character selectCharacter) =>
            {
                SelectedCharacter(selectCharacter);
            });
        }

        private void UpdateCurrentCharacterCard(Character_Asset currentCharacterData)
        {
            CC_Icon_Img.sprite = currentCharacterData.Icon_img;
            CC_Name_Txt.text = currentCharacterData.CharacterData.CharacterInfo.CharacterName;
            CC_Avatar_Img.sprite = currentCharacterData.SelectCharacter_img;
            CC_AbilityIcon_Img.sprite = currentCharacterData.Ability.Icon_img;
            
            // Each weapon slot shows the name and small shop image of the weapon asset found by
            // the character's primary or secondary weapon id.
            CC_PrimaryWeaponName_Txt.text = Singleton<AssetManager>.Instance.Get_Weapon(currentCharacterData.CharacterData.PrimaryWeaponId).WeaponData.Name;
            CC_PrimaryWeapon_Img.sprite = Singleton<AssetManager>.Instance.Get_Weapon(currentCharacterData.CharacterData.PrimaryWeaponId).ShopSmall_img;
            
            CC_SecondaryWeaponName_Txt.text = Singleton<AssetManager>.Instance.Get_Weapon(currentCharacterData.CharacterData.SecondaryWeaponId).WeaponData.Name;
            CC_SecondaryWeapon_Img.sprite = Singleton<AssetManager>.Instance.Get_Weapon(currentCharacterData.CharacterData.SecondaryWeaponId).ShopSmall_img;
        }
    }
}
