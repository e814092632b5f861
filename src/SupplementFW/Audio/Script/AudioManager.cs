/*
 * Keeps one scene-wide music player and spawns a SoundObject copy for each sound effect; a
 * ChangedMusic event resumes or stops the current music clip.
 */
using UnityEngine;
using Leaf.Data;
using EvtaRio.Library;
using Leaf.Event;

namespace Leaf.Audio
{
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager Instance;
        public AudioSource audioMusic;
        public SoundObject soundObject;

        void Awake()
        {
            // A second copy destroys itself before subscribing, so only the kept instance hears
            // ChangedMusic.
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            Instance = this;

            EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.ChangedMusic, OnChangedMusic);
        }

        void OnDestroy()
        {
            EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.ChangedMusic, OnChangedMusic);
        }

        public void PlayMusic(AudioClip clip)
        {
            audioMusic.clip = clip;
            audioMusic.Play();
        }

        public void PlaySound(AudioClip clip, EffectListData staticEffectData)
        {
            // A new instance per call lets sounds overlap, and AudioService.StopSound removes them
            // all.
            var obj = Instantiate(soundObject);
            obj.Play(clip, staticEffectData);
        }

        public void StopMusic()
        {
            audioMusic.Stop();
        }

        void OnChangedMusic(object eventData)
        {
            // True resumes whatever clip is assigned, including one that AudioService.PlayMusic
            // set while music was off.
            if (eventData.ToBoolean())
            {
                audioMusic.Play();
            }
            else
            {
                StopMusic();
            }
        }
    }
}
