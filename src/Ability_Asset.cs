/*
 * Designer-edited asset describing one ability: its name, description and type, its main and icon
 * sprites, the object to spawn, and the sounds for dropping and taking it.
 */
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class Ability_Asset : ScriptableObject
    {
        [Header("Data")] public AbilityData AbilityData;

        [Header("Images")] public Sprite Main_img;
        public Sprite Icon_img;

        [Header("Obj")] public GameObject AbilityObj;

        [Header("Audio")] public AbilityAudio AbilityAudio;
    }

    [System.Serializable]
    public class AbilityAudio
    {
        public Audio_Asset Drop_audio;
        public Audio_Asset Take_audio;
    }

    [System.Serializable]
    public class AbilityData
    {
        public string Name;
        public string Desc;

        /// <summary>
        /// Stays Unkown until set in the Inspector.
        /// </summary>
        [Header("Info")] public AbilityType AbilityType = AbilityType.Unkown;
    }
}
