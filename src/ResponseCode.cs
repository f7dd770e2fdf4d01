/*
 * Response codes: Success is 400, and the later members count up implicitly, so BadParameter is
 * 401 and Character_Unkown is 413.
 */
namespace TelneMex.BattleMedal
{
	public enum ResponseCode
	{
		WrongResponseCode = 399,
		Success = 400,
		BadParameter,
		Error,
		User_NotSet,
		User_NotFound,
		Already_ExistUser,
		Invalid_Password,
		Already_LoggedIn,
		Battle_Disconnected,
		AlreadyExist_Nickname,
		NotAllowed_Nickname,
		Prefab_NotFound,
		Amount_NoMoreLeft,
		Character_Unkown
	}

}
