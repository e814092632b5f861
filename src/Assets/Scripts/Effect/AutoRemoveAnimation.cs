/*
 * Destroys its GameObject when an animation event calls OnAnimationEnd.
 */
using UnityEngine;

namespace Leaf.Effect
{
    public class AutoRemoveAnimation : MonoBehaviour
    {
        //Animation Event
        public void OnAnimationEnd()
        {
            Destroy(gameObject);
        }
    }
}
