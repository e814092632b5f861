/*
 * Plays a sound effect on its own game object and destroys the object when the sound is no longer
 * wanted. A static list of live instances lets Play replace any instance holding a clip of the
 * same name. The listeners added in Awake and the list entry are both removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using Leaf.Data;
using EvtaRio.Library;
using Leaf.Event;

namespace Leaf.Audio
{
    public class SoundObject : MonoBehaviour
    {
        public AudioSource audioSource;
        EffectListData staticEffectData;
        static List<SoundObject> ListAllSoundObjects = new List<SoundObject>();

        void Awake()
        {
            EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.ChangedSound, OnChangedSound);
            EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.UpdateTalk, OnUpdateTalk);
        }

        void Update()
        {
            // This runs only while sound is on: a non-looping clip that has finished is destroyed.
            // With sound off, a looping object stays so that it can resume later.
            if (SettingDataDynamic.Instance.soundState && !staticEffectData.IsSoundLoop && audioSource.isPlaying == false)
            {
                Destroy(gameObject);
            }
        }

        void OnDestroy()
        {
            EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.ChangedSound, OnChangedSound);
            EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.UpdateTalk, OnUpdateTalk);
            ListAllSoundObjects.Remove(this);
        }

        public void Play(AudioClip clip, EffectListData staticEffectData)
        {
            // Unity defers Destroy to the end of the frame, so the list is not changed during this
            // loop.
            foreach (var obj in ListAllSoundObjects)
            {
                if (obj.audioSource.clip.name == clip.name)
                {
                    Destroy(obj.gameObject);
                }
            }
            ListAllSoundObjects.Add(this);
            this.staticEffectData = staticEffectData;
            audioSource.clip = clip;
            audioSource.loop = staticEffectData.IsSoundLoop;
            if (SettingDataDynamic.Instance.soundState)
            {
                audioSource.Play();
            }
            else
            {
                // With sound off, a looping object is kept silent until a ChangedSound event
                // carrying true starts it.
                if (!staticEffectData.IsSoundLoop)
                {
                    Destroy(gameObject);
                }
            }
        }

        void OnChangedSound(object eventData)
        {
            if (eventData.ToBoolean())
            {
                audioSource.Play();
            }
            else
            {
                audioSource.Stop();
                if (!staticEffectData.IsSoundLoop)
                {
                    Destroy(gameObject);
                }
            }
        }

        void OnUpdateTalk(object eventData)
        {
            if (staticEffectData != null && !string.IsNullOrEmpty(staticEffectData.Stop))
            {
                // Stop holds comma-separated talk IDs. For "3,8", an UpdateTalk event carrying 8
                // destroys this object.
                int[] stops = staticEffectData.Stop.ToArrayInt(',');
                foreach (var stop in stops)
                {
                    if (eventData.ToInt() == stop)
                    {
                        Destroy(gameObject);
                    }
                }
            }
        }
    }
}
