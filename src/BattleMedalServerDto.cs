/*
 * Enumerations for how a user signs in, their gender, and which device identifier is linked to
 * their account.
 */
using Newtonsoft.Json;

namespace TelneMex.BattleMedal {
    public enum UserAuthProvider {
        Facebook,
        Email,
        Guest,
    }

    public enum UserGender {
        None,
        Male,
        Female,
    }

    public enum UserDeviceLinkProvider {
        None,
        AndroidId,
        IosId,
        CustomId,
    }
}
