/*
 * Body parts valued 50 to 52 with Unkown at 100, so 0 names no member.
 */
namespace TelneMex.BattleMedal
{
	public enum BodyPart
	{
		Unkown = 100,
		Head = 50,
		Body = 51,
		Leg = 52
	}
}
