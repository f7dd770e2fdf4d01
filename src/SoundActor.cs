/*
 * One-shot sound object spawned by SoundManager. It plays a clip through its AudioSource and
 * destroys itself one second after the clip's length.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    [RequireComponent(typeof(AudioSource))]
    public class SoundActor : Actor<SoundManager>
    {
        private AudioSource audioSource;

        public void InitSoundAsset(Audio_Asset audioAsset)
        {
            // The distances come from the asset; InitSoundClip leaves the prefab's own settings in
            // place.
            this.audioSource = GetComponent<AudioSource>();

            this.audioSource.minDistance = audioAsset.minDistance;
            this.audioSource.maxDistance = audioAsset.maxDistance;

            PlaySound(audioAsset.SoundFx);
        }

        public void InitSoundClip(AudioClip audioClip)
        {
            this.audioSource = GetComponent<AudioSource>();

            PlaySound(audioClip);
        }

        private void PlaySound(AudioClip sfx)
        {
            if (this.audioSource != null && this.audioSource.clip != null)
            {
                this.audioSource.Stop();
            }

            this.audioSource.PlayOneShot(sfx);

            // A 2 s clip is removed after 3 s, which gives the one-shot time to finish.
            Destroy(this.gameObject, sfx.length + 1);
        }
    }
}
