/*
 * Platforms numbered 0 to 5, with UnexpectedPlatform as the last member.
 */
namespace TelneMex.BattleMedal
{
	public enum DevicePlatforms
	{
		Android,
		IOS,
		WebGL,
		PC,
		Editor,
		UnexpectedPlatform
	}
}
