/*
 * Holds one event row with up to four choices, each an ID, event and value triple. GamePlayPage
 * sends a row with TypeID 0 to event mode and any other TypeID to choice mode.
 */
using UnityEngine;

namespace Leaf.Data
{
    public class EventListData
    {
        public int ID;
        public int TypeID;
        public int ChoiceID_1;
        public int ChoiceEvent_1;
        public int ChoiceValue_1;
        public int ChoiceID_2;
        public int ChoiceEvent_2;
        public int ChoiceValue_2;
        public int ChoiceID_3;
        public int ChoiceEvent_3;
        public int ChoiceValue_3;
        public int ChoiceID_4;
        public int ChoiceEvent_4;
        public int ChoiceValue_4;

        /// <summary>
        /// MemberwiseClone makes a shallow copy; every field here is an int, so the copy can be
        /// changed without touching the loaded row.
        /// </summary>
        public EventListData Clone()
        {
            return (EventListData)MemberwiseClone();
        }
    }
}
