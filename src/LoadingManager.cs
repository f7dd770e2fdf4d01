/*
 * Drives a step-based loading panel. A caller opens it with a callback and a step count, then
 * reports progress through ChangeStep, and the bar animates toward currentStep / maxStep over one
 * second per change. When the last step finishes animating, the bar is replaced by a tap prompt.
 * The first mouse or touch press then closes the panel, unless told not to, and runs the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class LoadingManager : ManagerActorFramework.Manager<LoadingManager>
    {
        #region FIELDS

        public GameObject Loading_Panel;
        public GameObject LoadingBar_Obj;
        public Image LoadingBar_Img;
        public Text ProgressPercent_Txt;
        public GameObject TapToScreen_Obj;

        #endregion

        #region METHODS

        #region UNITY METHODS

        private void Start()
        {
            ResetProgress();
        }

        #endregion

        /// <summary>
        /// _isClicked makes the tap handler run once per load; _isReady is set only after the final
        /// step's animation ends.
        /// </summary>
        private bool _isClicked;
        private bool _isLoading;
        private bool _isReady;

        // Variables
        private float _startValue;
        /// <summary>
        /// Fill amounts from 0 to 1 that the current animation runs between; _currentProgress is
        /// elapsed seconds, used directly as the Lerp factor.
        /// </summary>
        private float _destinationValue;
        private float _currentProgress;
        private bool _isValueChanged;

        // event action
        private Action _done;
        private int _maxStep;
        private int _currentStep;
        /// <summary>
        /// When false, the tap runs the callback but leaves the panel visible until
        /// CloseLoadingIfDone hides it.
        /// </summary>
        private bool _closeAfterDone = true;

        private void ResetProgress()
        {
            _isClicked = false;
            _isLoading = false;
            _isReady = false;
            _startValue = 0f;
            _destinationValue = 0f;
            _currentProgress = 0f;
            _isValueChanged = false;
            _done = null;
            _maxStep = 0;
            _currentStep = 0;
            _closeAfterDone = true;
            LoadingBar_Img.fillAmount = 0f;
            LoadingBar_Obj.SetActive(true);
            TapToScreen_Obj.SetActive(false);
        }

        /// <summary>
        /// Animates straight to currentStep, so passing currentStep equal to maxStep brings up the
        /// tap prompt after one second.
        /// </summary>
        public void ShowLoadingBar(Action done, int maxStep, int currentStep = 0, bool closeAfterDone = true)
        {
            // Starting a new load while one is running, or after one whose tap was handled, discards
            // the old callback, progress and tap state.
            if (_isLoading || _isClicked)
            {
                ResetProgress();
            }

            // show loading
            _isLoading = true;

            // event action
            _done = done;

            // status
            _maxStep = maxStep;
            _currentStep = currentStep;
            _closeAfterDone = closeAfterDone;

            // open panel
            Loading_Panel.SetActive(true);

            UpdateCurrentStep();
        }

        public void ChangeStep(int requestStep)
        {
            if (requestStep == _currentStep)
            {
                // duplicate request for current step
                Debug.LogError("DIKKAT: Aynı adım tekrar gönderildi! (LoadingController)");
                return;
            }

            if (requestStep > _maxStep)
            {
                // overflow
                Debug.LogError("DIKKAT: Fazladan adım tespit edildi! (LoadingController)");
                return;
            }

            if (requestStep - _currentStep > 1)
            {
                // missing step
                Debug.LogError("DIKKAT: Aradan kaçan bi aşama var! (LoadingController)");
            }

            // A jump larger than one is only logged and still accepted. A step lower than the
            // current one passes every check and moves the bar backwards.
            _currentStep = requestStep;
            UpdateCurrentStep();
        }

        private void UpdateCurrentStep()
        {
            // With maxStep 4 and currentStep 3, destination is 25 * 3 = 75 and the fill target
            // 0.75. Each animation starts from the bar's present fill, so a change made
            // mid-animation continues from where the bar is.
            float destination = (100f / _maxStep) * _currentStep;
            _startValue = LoadingBar_Img.fillAmount;
            _destinationValue = destination / 100;
            _currentProgress = 0f;
            _isValueChanged = true;
        }

        private void Update()
        {
            if (_isValueChanged)
            {
                // Mathf.Lerp clamps its factor to 1, so every animation takes one second of scaled
                // time whatever the distance. The label is rounded with F0, so a fill of 0.746
                // shows "% 75".
                _currentProgress += Time.deltaTime;
                LoadingBar_Img.fillAmount = Mathf.Lerp(_startValue, _destinationValue, _currentProgress);
                ProgressPercent_Txt.text = "% " + (LoadingBar_Img.fillAmount * 100).ToString("F0");

                if (_currentProgress >= 1f)
                {
                    _isValueChanged = false;
                    // Ready is reached only when the finished animation was for the last step.
                    if (_currentStep == _maxStep)
                    {
                        Ready();
                    }
                }
            }

            // user touch the screen after finish the progress
            if (Input.GetMouseButtonDown(0) && _isReady && !_isClicked)
            {
                // The flag is set before the handler, so later presses in the same load are
                // ignored until ResetProgress clears it.
                _isClicked = true;
                TapToScreen_Clicked();
            }
        }

        private void Ready()
        {
            _isReady = true;
            LoadingBar_Obj.SetActive(false);
            TapToScreen_Obj.SetActive(true);
        }

        private void TapToScreen_Clicked()
        {
            if (_closeAfterDone)
            {
                Loading_Panel.SetActive(false);
            }
            
            // Clearing _isLoading lets CloseLoadingIfDone act, and it happens before the callback,
            // so a callback that calls CloseLoadingIfDone hides and resets the panel.
            _isLoading = false;

            // invoke
            _done();
        }

        public void CloseLoadingIfDone()
        {
            if (_isLoading == false)
            {
                Loading_Panel.SetActive(false);
                ResetProgress();
            }
        }
        #endregion
    }
}
