/*
 * Cycles through a set of state objects, showing only the one at the current index, and reports
 * changes through onChangedState.
 */
using UnityEngine;
using System;

namespace Leaf.Sound
{
    public class ToggleTextUI : MonoBehaviour
    {
        public Action<int> onChangedState;

        [SerializeField]
        private GameObject[] gobjStates;

        private int state;

        public void SetState(int state, bool notify)
        {
            this.state = state;
            for (int i = 0; i < gobjStates.Length; i++)
            {
                // A state outside the array's range hides every object.
                gobjStates[i].SetActive(i == state);
            }

            if (notify && onChangedState != null)
            {
                onChangedState(state);
            }
        }

        public void OnClick()
        {
            // With 3 states, state 2 wraps to 0. With no states, the modulo throws
            // DivideByZeroException.
            SetState((state + 1) % gobjStates.Length, true);
        }
    }
}
