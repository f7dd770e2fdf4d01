/*
 * Node kinds numbered 0 to 4, with Empty at 0 as the default value.
 */
namespace TelneMex.BattleMedal
{

	public enum NodeType
	{
		Empty = 0,
		Ground = 1,
		Block = 2,
		OneWay = 3,
		Obstacle = 4
	}

}
