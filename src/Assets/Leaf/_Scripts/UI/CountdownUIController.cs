/*
 * Counts down once per second from StageState.CountdownTime and shows the value. BeginCountdown
 * saves a restart stage and schedules Countdown. EndCountdown hides the display, deletes the saved
 * restart stage and stops the schedule. At zero, EndCountdown runs first and then onTimeOut is
 * called.
 */
using UnityEngine;
using System;
using EvtaRio.Library;
using Leaf.Data;
using UnityEngine.UI;

namespace Leaf.UI
{
    public class CountdownUIController : MonoBehaviour
    {
        public Action onTimeOut;
        [SerializeField]
        private Text textCountdown;
        [SerializeField]
        private GameObject gobjCountdown;

        public void BeginCountdown()
        {
            gobjCountdown.SetActive(true);
            StageDataDynamic.Instance.SaveRestartStage();
            UpdateUI();

            // The first tick comes one second after the start. The method name string must match
            // Countdown exactly.
            InvokeRepeating("Countdown", 1.0f, 1.0f);
        }

        public void EndCountdown()
        {
            gobjCountdown.SetActive(false);
            StageDataDynamic.Instance.DeleteRestartStage();
            // CancelInvoke with no arguments cancels every pending invoke on this component.
            CancelInvoke();
        }

        private void UpdateUI()
        {
            textCountdown.text = StageState.CountdownTime.ToString();
        }

        private void Countdown()
        {
            StageState.CountdownTime--;
            UpdateUI();
            // Starting from 3, the ticks show 2, 1 and then 0; at 0 the countdown ends.
            if (StageState.CountdownTime <= 0)
            {
                EndCountdown();
                if (onTimeOut != null)
                {
                    onTimeOut();
                }
            }
        }
    } 
}
