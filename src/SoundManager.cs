/*
 * Plays the game's music and spawns a SoundActor for each sound effect. At start it loops the home
 * music. Listen_BattleScene(true) subscribes its handlers to events from the effects, scene,
 * player, opponents and battle-prefab managers, and Listen_BattleScene(false) removes the same
 * set. Each handler unpacks an object[] whose layout the sender must match, then picks a clip or
 * Audio_Asset and spawns it at the given position; shots, reloads and shells pick theirs by weapon
 * category. UI sounds arrive through OnPull instead and play at the manager's own position.
 */
using System;
using System.Collections;
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    [RequireComponent(typeof(AudioSource))]
    public class SoundManager : Manager<SoundManager>
    {
        /// <summary>
        /// Music source, looped; the sound effects never use it.
        /// </summary>
        private AudioSource audioSource;

        private void Start()
        {
            // This 0.75 volume is overwritten as soon as PlayMusic's fade starts from 0.1.
            audioSource = GetComponent<AudioSource>();
            audioSource.loop = true;
            audioSource.volume = 0.75f;

            // Home music plays as soon as the manager starts, before any scene event arrives.
            PlayMusic(Musics.Home);
        }

        #region CUSTOM EVENTS

        /// <summary>
        /// Calls must pair up: true adds and false removes the same nine handler registrations, so
        /// an unmatched true leaves the handlers attached.
        /// </summary>
        public void Listen_BattleScene(Boolean status)
        {
            if (status == true)
            {
                EffectsManager.Instance.Subscribe(ManagerEvents.EffectSoundFx, EffectSoundFx);
                GameSceneManager.Instance.Subscribe(ManagerEvents.ChangeMusic, ChangeMusic);
                PlayerManager.Instance.Subscribe(ManagerEvents.ShootSoundFx, ShootSoundFx);
                PlayerManager.Instance.Subscribe(ManagerEvents.ReloadSoundFx, ReloadSoundFx);
                PlayerManager.Instance.Subscribe(ManagerEvents.GroundContactedSFx, GroundContactedSFx);
                // EffectSoundFx is registered with both EffectsManager and PlayerManager, so
                // either one can trigger it.
                PlayerManager.Instance.Subscribe(ManagerEvents.EffectSoundFx, EffectSoundFx);

                // Opponents get shot and reload sounds, but not ground-contact or effect sounds.
                OpponentsManager.Instance.Subscribe(ManagerEvents.ShootSoundFx, ShootSoundFx);
                OpponentsManager.Instance.Subscribe(ManagerEvents.ReloadSoundFx, ReloadSoundFx);

                // ShellSoundFx comes only from BattlePrefabsManager, the manager that ShellActor
                // is an actor of.
                BattlePrefabsManager.Instance.Subscribe(ManagerEvents.ShellSoundFx, ShellSoundFx);
            }
            else
            {
                EffectsManager.Instance.Unsubscribe(ManagerEvents.EffectSoundFx, EffectSoundFx);
                GameSceneManager.Instance.Unsubscribe(ManagerEvents.ChangeMusic, ChangeMusic);
                PlayerManager.Instance.Unsubscribe(ManagerEvents.ShootSoundFx, ShootSoundFx);
                PlayerManager.Instance.Unsubscribe(ManagerEvents.ReloadSoundFx, ReloadSoundFx);
                PlayerManager.Instance.Unsubscribe(ManagerEvents.GroundContactedSFx, GroundContactedSFx);
                PlayerManager.Instance.Unsubscribe(ManagerEvents.EffectSoundFx, EffectSoundFx);

                OpponentsManager.Instance.Unsubscribe(ManagerEvents.ShootSoundFx, ShootSoundFx);
                OpponentsManager.Instance.Unsubscribe(ManagerEvents.ReloadSoundFx, ReloadSoundFx);

                BattlePrefabsManager.Instance.Unsubscribe(ManagerEvents.ShellSoundFx, ShellSoundFx);
            }
        }

        /// <summary>
        /// Expects args as [Audio_Asset, Vector3 position, Quaternion rotation]; a wrong order
        /// fails at the cast.
        /// </summary>
        private void EffectSoundFx(object[] args)
        {
            Audio_Asset sfx = (Audio_Asset) args[0];
            Vector3 pos = (Vector3) args[1];
            Quaternion rot = (Quaternion) args[2];

            SpawnSoundFx(sfx, pos, rot);
        }

        /// <summary>
        /// Expects args[0] as a Musics value and restarts the music with a fade.
        /// </summary>
        private void ChangeMusic(object[] args)
        {
            Musics sceneMusic = (Musics) args[0];
            PlayMusic(sceneMusic);
        }

        /// <summary>
        /// Expects args as [WeaponType, Vector3]. The Shoot_Audio comes straight from the matching
        /// category field of ItemList. WeaponType.Unkown or any other unlisted value plays nothing.
        /// </summary>
        private void ShootSoundFx(object[] args)
        {
            WeaponType weapon = (WeaponType) args[0];
            Vector3 pos = (Vector3) args[1];

            switch (weapon)
            {
                case WeaponType.Pistol:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Pistol_Category.Shoot_Audio, pos, Quaternion.identity);
                    break;
                case WeaponType.Shotgun:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Shotgun_Category.Shoot_Audio, pos, Quaternion.identity);
                    break;
                case WeaponType.Smg:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Smg_Category.Shoot_Audio, pos, Quaternion.identity);
                    break;
                case WeaponType.Lmg:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Lmg_Category.Shoot_Audio, pos, Quaternion.identity);
                    break;
                case WeaponType.Sniper:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Sniper_Category.Shoot_Audio, pos, Quaternion.identity);
                    break;
            }
        }

        /// <summary>
        /// Same argument layout and category lookup as ShootSoundFx, but using Reload_Audio.
        /// </summary>
        private void ReloadSoundFx(object[] args)
        {
            WeaponType weapon = (WeaponType) args[0];
            Vector3 pos = (Vector3) args[1];

            switch (weapon)
            {
                case WeaponType.Pistol:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Pistol_Category.Reload_Audio, pos, Quaternion.identity);
                    break;
                case WeaponType.Shotgun:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Shotgun_Category.Reload_Audio, pos, Quaternion.identity);
                    break;
                case WeaponType.Smg:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Smg_Category.Reload_Audio, pos, Quaternion.identity);
                    break;
                case WeaponType.Lmg:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Lmg_Category.Reload_Audio, pos, Quaternion.identity);
                    break;
                case WeaponType.Sniper:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Sniper_Category.Reload_Audio, pos, Quaternion.identity);
                    break;
            }
        }

        /// <summary>
        /// Same layout and lookup, using Shell_Audio; ShellActor pushes exactly a WeaponType
        /// followed by its position.
        /// </summary>
        private void ShellSoundFx(object[] args)
        {
            WeaponType weapon = (WeaponType) args[0];
            Vector3 pos = (Vector3) args[1];

            switch (weapon)
            {
                case WeaponType.Pistol:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Pistol_Category.Shell_Audio, pos, Quaternion.identity);
                    break;
                case WeaponType.Shotgun:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Shotgun_Category.Shell_Audio, pos, Quaternion.identity);
                    break;
                case WeaponType.Smg:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Smg_Category.Shell_Audio, pos, Quaternion.identity);
                    break;
                case WeaponType.Lmg:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Lmg_Category.Shell_Audio, pos, Quaternion.identity);
                    break;
                case WeaponType.Sniper:
                    SpawnSoundFx(AssetManager.Instance.ItemList.Sniper_Category.Shell_Audio, pos, Quaternion.identity);
                    break;
            }
        }

        #endregion CUSTOM EVENTS

        /// <summary>
        /// Expects args[0] as the contact position and plays the shared ground-contact sound there.
        /// </summary>
        public void GroundContactedSFx(object[] args)
        {
            Vector3 pos = (Vector3) args[0];
            SpawnSoundFx(AssetManager.Instance.SoundList.GroundContacted_Sfx, pos, Quaternion.identity);
        }

        /// <summary>
        /// Same layout as GroundContactedSFx, but plays Damage_Sfx.
        /// </summary>
        public void DamageSfx(object[] args)
        {
            Vector3 pos = (Vector3) args[0];
            SpawnSoundFx(AssetManager.Instance.SoundList.Damage_Sfx, pos, Quaternion.identity);
        }

        /// <summary>
        /// Any value other than Musics.Battle selects the home music.
        /// </summary>
        public void PlayMusic(Musics sceneMusic)
        {
            SoundList_Asset soundList = AssetManager.Instance.SoundList;
            // The chosen clip goes to Play, which swaps it in immediately.
            StartCoroutine(Play(sceneMusic == Musics.Battle ? soundList.Battle_Music : soundList.Home_Music));
        }

        /// <summary>
        /// Fades the new clip in: the volume starts at 0.1 and rises 0.05 every 0.75 s, so it takes
        /// about 13 steps, roughly ten seconds, to reach 0.75.
        /// </summary>
        IEnumerator Play(AudioClip music)
        {
            audioSource.clip = music;
            audioSource.volume = 0.1f;
            audioSource.Play();
            while (audioSource.volume < 0.75f)
            {
                audioSource.volume += 0.05f;
                yield return new WaitForSeconds(0.75f);
            }
        }

        /// <summary>
        /// Only UiSoundFx is handled, and every event, handled or not, returns true.
        /// </summary>
        public override bool OnPull(ManagerEvents managerEvent, object[] arguments)
        {
            if (managerEvent == ManagerEvents.UiSoundFx)
            {
                // arguments[0] must be a UiSoundFxs value.
                UiSoundFxs uiSoundFxs = (UiSoundFxs) arguments[0];
                ProcessUiSfx(uiSoundFxs);
            }

            return true;
        }

        /// <summary>
        /// Maps each UI sound value to its clip in SoundList; values without a case play nothing.
        /// </summary>
        private void ProcessUiSfx(UiSoundFxs sfx)
        {
            switch (sfx)
            {
                case UiSoundFxs.DefaultBtn_Clicked:
                    SpawnSoundFx(AssetManager.Instance.SoundList.DefaultBtn_Clicked);
                    break;
                case UiSoundFxs.OkBtn_Clicked:
                    SpawnSoundFx(AssetManager.Instance.SoundList.OkBtn_Clicked);
                    break;
                case UiSoundFxs.YesBtn_Clicked:
                    SpawnSoundFx(AssetManager.Instance.SoundList.YesBtn_Clicked);
                    break;
                case UiSoundFxs.NoBtn_Clicked:
                    SpawnSoundFx(AssetManager.Instance.SoundList.NoBtn_Clicked);
                    break;
                case UiSoundFxs.BattleBtn_Clicked:
                    SpawnSoundFx(AssetManager.Instance.SoundList.BattleBtn_Clicked);
                    break;
                case UiSoundFxs.ShopBtn_Clicked:
                    SpawnSoundFx(AssetManager.Instance.SoundList.ShopBtn_Clicked);
                    break;
            }
        }

        #region SOUNDPREFABS

        /// <summary>
        /// Used for UI sounds: the object spawns at this manager's position, and a null clip spawns
        /// nothing.
        /// </summary>
        private void SpawnSoundFx(AudioClip clip)
        {
            if (clip == null)
            {
                return;
            }

            // Sound_Prefab must carry a SoundActor, because the GetComponent result is used
            // directly.
            GameObject soundObj = Instantiate(AssetManager.Instance.PrefabList.Sound_Prefab, transform.position, Quaternion.identity);
            SoundActor sound = soundObj.GetComponent<SoundActor>();
            sound.InitSoundClip(clip);
        }

        /// <summary>
        /// Positional variant for clip-based effects; the prefab's AudioSource settings are kept as
        /// they are.
        /// </summary>
        private void SpawnSoundFx(AudioClip clip, Vector3 pos, Quaternion rot)
        {
            if (clip == null)
            {
                return;
            }

            GameObject soundObj = Instantiate(AssetManager.Instance.PrefabList.Sound_Prefab, pos, rot);
            SoundActor sound = soundObj.GetComponent<SoundActor>();

            sound.InitSoundClip(clip);
        }

        /// <summary>
        /// For Audio_Asset effects, so the asset's min and max distances are applied; a null asset
        /// is skipped.
        /// </summary>
        private void SpawnSoundFx(Audio_Asset asset, Vector3 pos, Quaternion rot)
        {
            if (asset == null)
            {
                return;
            }

            GameObject soundObj = Instantiate(AssetManager.Instance.PrefabList.Sound_Prefab, pos, rot);
            SoundActor sound = soundObj.GetComponent<SoundActor>();

            sound.InitSoundAsset(asset);
        }

        #endregion SOUNDPREFABS
    }
}
