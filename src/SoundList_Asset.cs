/*
 * ScriptableObject of audio clips under Inspector headers: two music tracks, six button-click
 * sounds and two gameplay effects. Any clip left unassigned is null.
 */
using UnityEngine;
namespace TelneMex.BattleMedal
{
    public class SoundList_Asset : ScriptableObject
    {
        [Header ("# Musics #")]
        public AudioClip Home_Music ;
        public AudioClip Battle_Music ;

        [Header ("# Ui SFXs #")]
        public AudioClip DefaultBtn_Clicked ;
        public AudioClip OkBtn_Clicked ;
        public AudioClip YesBtn_Clicked ;
        public AudioClip NoBtn_Clicked ;
        public AudioClip BattleBtn_Clicked ;
        public AudioClip ShopBtn_Clicked ;

        [Header ("# GamePlay SFXs#")]
        public AudioClip GroundContacted_Sfx ;
        public AudioClip Damage_Sfx ;
    }
}
