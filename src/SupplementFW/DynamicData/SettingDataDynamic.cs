/*
 * Loads and saves the sound, music, vibrator and language settings through DynamicBase keys and
 * announces every change on its own event. The constructor reads the flags with a default of true,
 * picks a language on first use, and then notifies all three flag events. This lets listeners that
 * are already registered, such as the music handler in AudioManager, start in the stored state.
 */
using EvtaRio.Library;
using Leaf.Event;

namespace Leaf.Data
{
    public class SettingDataDynamic : DynamicBase
    {
        const string AUDIO_KEY = "AUDIO_KEY";
        const string MUSIC_KEY = "MUSIC_KEY";
        const string VIBRATOR_KEY = "VIBRATOR_KEY";
        const string LANGUAGE_KEY = "LANGUAGE_KEY";
        public static SettingDataDynamic Instance;
        /// <summary>
        /// The constructor overwrites these initializers with the stored values.
        /// </summary>
        public bool soundState = true;
        public bool musicState = true;
        public bool vibratorState = true;
        public int languageState;

        public SettingDataDynamic()
        {
            soundState = GetBool(AUDIO_KEY, true);
            musicState = GetBool(MUSIC_KEY, true);
            vibratorState = GetBool(VIBRATOR_KEY, true);
            // -1 means that no language has been saved yet.
            languageState = GetInt(LANGUAGE_KEY, -1);
            if (languageState == -1)
            {
                if (UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.ChineseTraditional)
                {
                    // Traditional Chinese maps to 1, simplified Chinese to 2 and anything else to
                    // 0; SetLanguage saves the choice, so later constructions skip this branch.
                    SetLanguage(1);
                }
                else if (UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.ChineseSimplified)
                {
                    SetLanguage(2);
                }
                else
                {
                    SetLanguage(0);
                }
            }

            // The language event fires only through SetLanguage, so a stored language is not
            // announced here.
            NotifyChangedAudio();
            NotifyChangedMusic();
            NotifyChangedVibrator();
        }

        public static void Init()
        {
            Instance = new SettingDataDynamic();
        }

        public void SetSound(bool state)
        {
            // Each setter updates the field before notifying, so listeners that read the field see
            // the new value.
            soundState = state;
            SetBool(AUDIO_KEY, soundState);
            NotifyChangedAudio();
        }

        public void SetMusic(bool state)
        {
            musicState = state;
            SetBool(MUSIC_KEY, musicState);
            NotifyChangedMusic();
        }

        public void SetVibrator(bool state)
        {
            vibratorState = state;
            SetBool(VIBRATOR_KEY, vibratorState);
            NotifyChangedVibrator();
        }

        public void SetLanguage(int state)
        {
            languageState = state;
            SetInt(LANGUAGE_KEY, languageState);
            NotifyChangedLanguage();
        }

        void NotifyChangedAudio()
        {
            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.ChangedSound, soundState);
        }

        void NotifyChangedMusic()
        {
            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.ChangedMusic, musicState);
        }

        void NotifyChangedVibrator()
        {
            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.ChangedVibrator, vibratorState);
        }

        void NotifyChangedLanguage()
        {
            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.ChangedLanguage, languageState);
        }
    }
}
