/*
 * Keeps a character's current health and animates a health bar toward it for characters not marked
 * isOpponent. Setup and both UpdateHealth overloads store the value and then call UpdateHealthBar.
 * UpdateHealthBar starts a tween from the bar's current fill to health/100, and Update plays it
 * over a quarter second.
 */
using BattleMedal.ManagerActorFramework;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class CharacterHealthActor : Actor<CharacterManager>
    {
        public float CurrentHealth { get; private set; }
        public bool isOpponent;
        [Header("# Healthbar #")]
        public Image Healthbar_Img;

        private float _startValue;
        private float _destinationValue;
        private float _currentProgress;
        private bool _isValueChanged;

        public CharacterHealthActor()
        {
            
        }

        public void Setup(float startHealth = 100)
        {
            CurrentHealth = startHealth;

            if (isOpponent) return;
            
            _startValue = 0;
            _destinationValue = 0;
            _currentProgress = 0;
            _isValueChanged = false;
            
            UpdateHealthBar();
        }

        public void UpdateHealth(float newHealth)
        {
            CurrentHealth = newHealth;
            
            if (isOpponent) return;
            UpdateHealthBar();
        }

        public void UpdateHealth(float newHealth, float damage)
        {
            CurrentHealth = newHealth;
            
            if (isOpponent) return;
            UpdateHealthBar();
        }

        private void UpdateHealthBar()
        {
            _startValue = Healthbar_Img.fillAmount;
            // Health is read on a 0–100 scale, so 60 gives a fill of 0.6.
            _destinationValue = CurrentHealth / 100;
            _currentProgress = 0;
            _isValueChanged = true;
        }

        private void Update()
        {
            if (isOpponent) return;
            
            if (_isValueChanged)
            {
                // Progress grows by 4 per second, so the tween lasts 0.25 s; at 0.125 s a change
                // from 1.0 to 0.6 shows 0.8. Lerp clamps progress past 1, which leaves the exact
                // target.
                _currentProgress += Time.deltaTime * 4;
                Healthbar_Img.fillAmount = Mathf.Lerp(_startValue, _destinationValue, _currentProgress);
                if (_currentProgress >= 1)
                {
                    _isValueChanged = false;
                }
            }
        }
    }
}
