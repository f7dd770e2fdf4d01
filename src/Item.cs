/*
 * Serializable record holding an item's id, name and description strings.
 */
using UnityEngine;
namespace TelneMex.BattleMedal
{
	[System.Serializable]
	public class Item
	{
		public string Id;
		public string Name;
		public string Desc;
	}
}
