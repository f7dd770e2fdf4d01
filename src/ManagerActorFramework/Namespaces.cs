// Namespaces the scripts import without looking anything up in them.
namespace ManagerActorFramework.Core
{
}

namespace BattleMedal.ManagerActorFramework
{
}
