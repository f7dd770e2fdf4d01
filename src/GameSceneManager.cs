/*
 * Sets up the battle scene. Start registers the socket subscriptions, then InitBattle runs a tenth
 * of a second later. InitBattle turns on battle-scene listening in the cursor and sound managers,
 * then publishes events that switch to the crosshair cursor and battle music, initialise the
 * player UI and request the game status.
 */
using ManagerActorFramework;
using TelneMex.BattleMedal.SocketIO;

namespace TelneMex.BattleMedal
{
    public class GameSceneManager : Manager<GameSceneManager>
    {
        void Start()
        {
            Singleton<SocketManager>.Instance.RegisterSocketSubscribes();
            // Invoke finds the method by its name string, so renaming InitBattle without updating
            // this string breaks the call with no compile error.
            Invoke("InitBattle", .1f);
        }

        void InitBattle()
        {
            Singleton<CursorManager>.Instance.Listen_BattleScene(true);
            Singleton<SoundManager>.Instance.Listen_BattleScene(true);
            
            Publish(ManagerEvents.ChangeCursor, Cursors.Crosshair);
            Publish(ManagerEvents.ChangeMusic, Musics.Battle);
            Publish(ManagerEvents.InitPlayerUi);
            Publish(ManagerEvents.EmitGetGameStatus);
        }
    }
}
