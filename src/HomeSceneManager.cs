/*
 * Sets up the home scene: Start registers the socket subscriptions, then 0.1 seconds later
 * publishes the event that shows the menu profile.
 */
using ManagerActorFramework;
using TelneMex.BattleMedal.SocketIO;

namespace TelneMex.BattleMedal
{
    public class HomeSceneManager : Manager<HomeSceneManager>
    {
        void Start()
        {
            Singleton<SocketManager>.Instance.RegisterSocketSubscribes();
            Invoke("InitMenu", .1f);
        }

        void InitMenu()
        {
            Publish(ManagerEvents.ShowMenuProfile);
        }
    }
}
