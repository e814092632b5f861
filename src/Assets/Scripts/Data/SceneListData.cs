/*
 * Holds one scene row; GamePlayPage.PlayMusic reads Music from the stage's start scene.
 */
using UnityEngine;

namespace Leaf.Data
{
    public class SceneListData
    {
        public int ID;
        public int NameID;
        public string Music;
        public string Background;

    }
}
