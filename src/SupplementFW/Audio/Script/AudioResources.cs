/*
 * Caches AudioClips by name, loaded from the Resources folder under Audios. Init clears the cache
 * and preloads what one stage needs: the music of its start scene, the music and sound of each
 * talk effect, the item sounds reachable through talk events, and a fixed set of interface sounds.
 * GetAudioClip serves clips from the cache and loads on a miss, so names that Init skipped still
 * work. All additions to the cache go through LoadResource, which skips empty names and names
 * already present.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using Leaf.Data;
using EvtaRio.Library;

namespace Leaf.Audio
{
    public class AudioResources : MonoBehaviour
    {
        public static AudioResources Instance;
        const string SOUND_PATH = "Audios";
        Dictionary<string, AudioClip> dictAllAudios = new Dictionary<string, AudioClip>();

        void Awake()
        {
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            Instance = this;
        }

        public void Init(int stageID)
        {
            // Replacing the dictionary drops the clips cached for a previous stage.
            dictAllAudios = new Dictionary<string, AudioClip>();
            var stageData = StageListDataManager.Instance.Find(stageID);
            var sceneData = SceneListDataManager.Instance.Find(stageData.StartSceneID);
            LoadResource(sceneData.Music);
            foreach (var talkData in TalkListDataManager.Instance.FindTalksInTheStage(stageID))
            {
                if (talkData.EffectID != 0)
                {
                    var effectData = EffectListDataManager.Instance.Find(talkData.EffectID);
                    LoadResource(effectData.Music);
                    LoadResource(effectData.Sound);
                }
                if (talkData.FirstEventID != 0)
                {
                    FindAndAddItemSound(talkData.FirstEventID);
                }
                if (talkData.LastEventID != 0)
                {
                    FindAndAddItemSound(talkData.LastEventID);
                }
            }
            CreateExtraSound(stageID);
        }

        public AudioClip GetAudioClip(string clipName)
        {
            if (!dictAllAudios.ContainsKey(clipName))
            {
                LoadResource(clipName);
                // An empty name is never added, so it ends here as null; a name whose asset is
                // missing was cached as null and returns null below.
                if (!dictAllAudios.ContainsKey(clipName))
                {
                    return null;
                }
            }
            return dictAllAudios[clipName];
        }

        void FindAndAddItemSound(int eventID)
        {
            var eventData = EventListDataManager.Instance.Find(eventID);
            for (int i = 1; i <= 4; i++)
            {
                string fieldName = "ChoiceEvent_" + i.ToString();
                // EventListData must expose the public instance fields ChoiceEvent_1 to
                // ChoiceEvent_4 and ChoiceValue_1 to ChoiceValue_4, because the loop reads each
                // pair by name.
                FieldInfo eventField = eventData.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public);
                fieldName = "ChoiceValue_" + i.ToString();
                FieldInfo valueField = eventData.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public);
                var choiceEvent = (StageState.State)eventField.GetValue(eventData);
                int choiceValue = valueField.GetValue(eventData).ToInt();
                // Only GetItem choices carry an item ID: if ChoiceEvent_2 is GetItem and
                // ChoiceValue_2 is 15, the Sound of item 15 is loaded.
                if (choiceEvent == StageState.State.GetItem)
                {
                    var itemData = ItemListDataManager.Instance.Find(choiceValue);
                    LoadResource(itemData.Sound);
                }
            }
        }

        void LoadResource(string clipName)
        {
            if (string.IsNullOrEmpty(clipName) || dictAllAudios.ContainsKey(clipName))
            {
                return;
            }
            string path = string.Format("{0}/{1}", SOUND_PATH, clipName);
            var clip = Resources.Load<AudioClip>(path);
            // The clip is stored even when Resources.Load found nothing, so a missing asset is not
            // reloaded on every request.
            dictAllAudios.Add(clipName, clip);
        }

        void CreateExtraSound(int stageID)
        {
            LoadResource("GetItem");
            LoadResource("Nothing");
            LoadResource("Popup");
            LoadResource("Change");
            LoadResource("GameOver");
            LoadResource("KeyButton");
            // Stage 6 also needs the two PhoneTurning clips.
            if (stageID == 6)
            {
                LoadResource("PhoneTurning_Begin");
                LoadResource("PhoneTurning_End");
            }
        }
    }
}
