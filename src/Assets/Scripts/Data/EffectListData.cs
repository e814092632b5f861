/*
 * Holds one effect row: the music, sound and CG names, a stop value and integer flags. The Is
 * properties treat only the value 1 as on, so 0, 2 or -1 all read as off.
 */
using UnityEngine;

namespace Leaf.Data
{
    public class EffectListData
    {
        public int ID;
        public string Music;
        public string Sound;
        public string CGName;
        public int SoundLoop;
        public string Stop;
        public int Vibrate; //震動效果
        public int Flash; //閃光效果
        public bool IsSoundLoop { get { return SoundLoop == 1; } }
        public bool IsVibrate { get { return Vibrate == 1; } }
        public bool IsFlash { get { return Flash == 1; } }

    }
}
