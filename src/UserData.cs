/*
 * Pairs a user id with a UserCombinedInfo that is created empty.
 */
namespace TelneMex.BattleMedal
{
    public class UserData
    {
        public string userId { get; set; }
        public UserCombinedInfo userInfo = new UserCombinedInfo();
    }
}
