/*
 * Drives the home screen. Start registers click handlers and then opens the home panel. The panel
 * handlers call OpenPanel with MenuType.Menu. The battle handler switches to the NewScene scene.
 * The four link handlers open external pages in the browser through Application.OpenURL. Handlers
 * that are not added in Listen only run if they are bound somewhere else.
 */
using ManagerActorFramework;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class HomeUiActor : SceneUi<HomeSceneManager>
    {
        [Header("Header Buttons")]
        public Button Home_Btn;
        public Button Medals_Btn;
        public Button Squad_Btn;
        public Button Battle_Btn;
        public Button Profile_Btn;
        public Button Settings_Btn;
        public Button Info_Btn;

        [Header("Panels")]
        public GameObject Home_Panel;
        public GameObject Medals_Panel;
        public GameObject Squad_Panel;
        public GameObject SelectCharacter_Panel;
        public GameObject Inventory_Panel;
        public GameObject Shop_Panel;

        [Header("Home")]
        public Button Inventory_Btn;
        public Button Shop_Btn;
        public Button DevNews_Btn;

        [Header("Home / Special Buttons")]
        public Button JoinDiscord_Btn;
        public Button GiveFeedback_Btn;
        public Button OfficialWebsite_Btn;

        private void Start()
        {
            Listen();
            // Opening the home panel right after registering listeners means a panel is already
            // showing before the first click.
            Home_BtnClick();
        }

        private void Listen()
        {
            // Of the buttons declared above, only these five get listeners here.
            Battle_Btn.onClick.AddListener(Battle_BtnClick);
            DevNews_Btn.onClick.AddListener(DevNews_BtnClick);
            JoinDiscord_Btn.onClick.AddListener(JoinDiscord_BtnClick);
            GiveFeedback_Btn.onClick.AddListener(GiveFeedback_BtnClick);
            OfficialWebsite_Btn.onClick.AddListener(OfficialWebsite_BtnClick);
        }

        private void Home_BtnClick()
        {
            OpenPanel(Home_Panel, MenuType.Menu);
        }

        private void Medals_BtnClick()
        {
            OpenPanel(Medals_Panel, MenuType.Menu);
        }

        private void Squad_BtnClick()
        {
            OpenPanel(Squad_Panel, MenuType.Menu);
        }

        private void Battle_BtnClick()
        {
            Singleton<SceneController>.Instance.ChangeScene(Scenes.NewScene);
        }

        private void Profile_BtnClick()
        {

        }

        private void Settings_BtnClick()
        {

        }

        private void Info_BtnClick()
        {

        }

        /// <summary>
        /// The inventory handler opens SelectCharacter_Panel.
        /// </summary>
        private void Inventory_BtnClick()
        {
            OpenPanel(SelectCharacter_Panel, MenuType.Menu);
        }

        private void Shop_BtnClick()
        {

        }

        private void DevNews_BtnClick()
        {
            // The dev news handler and the join handler open the same address.
            Application.OpenURL("https://discord.gg/example-invite");
        }

        private void JoinDiscord_BtnClick()
        {
            Application.OpenURL("https://discord.gg/example-invite");
        }

        private void GiveFeedback_BtnClick()
        {
            Application.OpenURL("https://goo.gl/forms/example-form");
        }

        private void OfficialWebsite_BtnClick()
        {
            Application.OpenURL("https://studio-site.example");
        }
    }
}
