/*
 * Sound effect asset: the clip, a volume, and the distances that SoundActor copies onto its
 * AudioSource.
 */
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class Audio_Asset : ScriptableObject
    {
        public AudioClip SoundFx;
        public float volume;
        public float minDistance;
        public float maxDistance;
    }
}
