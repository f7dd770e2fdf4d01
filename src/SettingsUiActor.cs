/*
 * A settings UI actor tied to the settings manager; its empty Start does nothing.
 */
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
    public class SettingsUiActor : Actor<SettingsManager>
    {
        private void Start()
        {

        }
    }
}
