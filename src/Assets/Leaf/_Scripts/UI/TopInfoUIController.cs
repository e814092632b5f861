/*
 * Keeps the top bar's energy and tip counts in step with PlayerDataDynamic, redrawing both on
 * either ChangedEnergy or ChangedTip. It also publishes the two labels' world positions in static
 * fields.
 */
using UnityEngine;
using EvtaRio.Library;
using Leaf.Event;
using Leaf.Data;
using UnityEngine.UI;

namespace Leaf.UI
{
    public class TopInfoUIController : MonoBehaviour
    {
        public static Vector3 EnergyPosition;
        public static Vector3 TipPosition;
        public Text textEnergy;
        public Text textTip;

        private void Awake()
        {
            EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.ChangedEnergy, OnChangedAmount);
            EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.ChangedTip, OnChangedAmount);
        }

        private void Start()
        {
            // Read in Start, after layout is set up. The static positions are overwritten by the
            // most recently started controller and stay set after it is destroyed.
            EnergyPosition = textEnergy.transform.position;
            TipPosition = textTip.transform.position;
            UpdateUI();
        }

        private void OnDestroy()
        {
            EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.ChangedEnergy, OnChangedAmount);
            EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.ChangedTip, OnChangedAmount);
        }

        private void OnChangedAmount(object eventData)
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            textEnergy.text = PlayerDataDynamic.Instance.energyAmount.ToString();
            textTip.text = PlayerDataDynamic.Instance.tipAmount.ToString();
        }
    }
}
