/*
 * Leaving from the menu button pushes the battle-leave event first and only then asks
 * SceneController to switch to the Menu scene.
 */
using ManagerActorFramework;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class GameUiActor : SceneUi<GameSceneManager>
    {
        public Button Menu_Btn;
        
        private void Start()
        {
            Menu_Btn.onClick.AddListener(Menu_BtnClick);
        }

        private void Menu_BtnClick()
        {
            Push(ManagerEvents.EmitBattleLeave);
            Singleton<SceneController>.Instance.ChangeScene(Scenes.Menu);
        }
    }
}
