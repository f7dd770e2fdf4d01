/*
 * ScriptableObject describing one rank: id, name and description, its level, the experience it
 * requires, and bronze, silver and gold sprites grouped under Inspector headers.
 */
using UnityEngine;
namespace TelneMex.BattleMedal
{
    public class Rank_Asset : ScriptableObject
    {
        [Header ("Data")]
        public string RankId ;
        public string RankName ;
        public string RankDesc ;

        [Header ("Level Info")]
        public int RankLevel ;
        public int RequiredExp ;

        [Header ("Images")]
        public Sprite Bronze_Img;
        public Sprite Silver_Img;
        public Sprite Gold_Img;
    }
}
