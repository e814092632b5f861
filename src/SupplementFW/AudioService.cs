/*
 * Static entry points that turn clip names into AudioClips through AudioResources and hand them to
 * AudioManager, so both instances must already exist.
 */
using UnityEngine;
using Leaf.Audio;

public class AudioService
{
    public static void PlayMusic(string clipName)
    {
        var clip = AudioResources.Instance.GetAudioClip(clipName);
        // With music off the clip is only assigned, so turning music on later starts it.
        if (!Leaf.Data.SettingDataDynamic.Instance.musicState)
        {
            AudioManager.Instance.audioMusic.clip = clip;
        }
        else
        {
            AudioManager.Instance.PlayMusic(clip);
        }

    }

    public static void PlaySound(string clipName, Leaf.Data.EffectListData staticEffectData = null)
    {
        if (staticEffectData == null)
        {
            // Without effect data, a default-constructed EffectListData is passed on.
            staticEffectData = new Leaf.Data.EffectListData();
        }
        var clip = AudioResources.Instance.GetAudioClip(clipName);
        AudioManager.Instance.PlaySound(clip, staticEffectData);
    }

    public static void StopMusic()
    {
        AudioManager.Instance.StopMusic();
    }

    public static void StopSound()
    {
        // Destroys every active SoundObject.
        var audioSources = GameObject.FindObjectsOfType<SoundObject>();
        foreach (var audioSource in audioSources)
        {
            GameObject.Destroy(audioSource.gameObject);
        }
    }
}
