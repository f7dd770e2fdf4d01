/*
 * Changes scenes behind a fade. ChangeScene stores the target and wait time and triggers the
 * fade-out. SceneFadeCompleted, once called, starts a coroutine that loads the scene
 * asynchronously, holds activation until the wait has passed, then allows it and updates the
 * static scene data. Each scene load then closes the loading screen if it is done, fades back in
 * and re-registers the socket subscriptions. _nextScene and _sceneChangeInProgress together block
 * overlapping changes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelneMex.BattleMedal
{
    public class SceneController : ManagerActorFramework.Manager<SceneController>
    {
        [Header("# Fade Animation #")]
        public Animator FadeAnimator;
        
        private Coroutine _sceneChangeInProgress;
        private float _waitTime;
        private Scenes _nextScene;

        /// <summary>
        /// Static, so the values outlive scene loads and can be read without the instance.
        /// </summary>
        public static Scenes PreviousScene { get; private set; }
        public static Scenes CurrentScene { get; private set; }
        
        
        
        private void Start()
        {
            _nextScene = Scenes.Null;
            // Enum.Parse throws an ArgumentException if the active scene's name matches no Scenes
            // member.
            CurrentScene =
                (Scenes)System.Enum.Parse(typeof(Scenes), UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            
            // sceneLoaded fires for every scene load, including loads not requested through
            // ChangeScene.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
        }
        
        
        // --------------------------------------------------------
        //      Public
        // --------------------------------------------------------
        public void ChangeScene(Scenes nextScene, float waitTime = 0f)
        {
            // Only one scene change may run at a time, from the fade-out on; any later request is
            // logged and dropped.
            if (_sceneChangeInProgress != null || _nextScene != Scenes.Null)
            {
                Debug.LogError("Zaten bir sahne geçiş isteği var, ikinci istek reddedildi!");
                return;
            }

            // These are only stored here; nothing loads until SceneFadeCompleted starts Change.
            _waitTime = waitTime;
            _nextScene = nextScene;
            FadeAnimator.SetTrigger(AnimatorEvents.AnimSceneFadeOut);
        }

        public void SceneFadeCompleted()
        {
            // The handle is kept so that ChangeScene rejects new requests while the coroutine is
            // running.
            _sceneChangeInProgress = StartCoroutine(Change());
        }
        
        // --------------------------------------------------------
        //      Private
        // --------------------------------------------------------
        private IEnumerator Change()
        {
            AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(_nextScene.ToString());
            // The scene loads in the background but does not activate until this flag is set to
            // true below.
            async.allowSceneActivation = false;

            float gameTime = Time.time;
            // The wait is measured in scaled game time from the start of the coroutine. For
            // example, waitTime 2 allows activation no earlier than 2 seconds later. With waitTime
            // 0 the loop is skipped and activation is allowed at once.
            while (gameTime + _waitTime > Time.time)
                yield return 0;

            async.allowSceneActivation = true;

            // Both guards are cleared as soon as activation is allowed, before the new scene has
            // finished loading.
            _sceneChangeInProgress = null;
            Update_SceneData(_nextScene);
            _nextScene = Scenes.Null;
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            // Runs on each scene load, after the new scene is loaded.
            Singleton<LoadingManager>.Instance.CloseLoadingIfDone();
            FadeAnimator.SetTrigger(AnimatorEvents.AnimSceneFadeIn);
            
            Singleton<SocketIO.SocketManager>.Instance.RegisterSocketSubscribes();
        }

        private void Update_SceneData(Scenes nextScene)
        {
            CurrentScene = nextScene;
            // Activation takes effect only on a later frame, so the active scene read here is the
            // one being left. Its name becomes PreviousScene.
            PreviousScene = (Scenes)System.Enum.Parse(typeof(Scenes), UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }
    }
}
