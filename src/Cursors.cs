/*
 * Cursor kinds numbered 0 to 3; Normal is the default value.
 */
namespace TelneMex.BattleMedal
{

	public enum Cursors
	{
		Normal,
		Clickable,
		Nonclickable,
		Crosshair
	}
}
