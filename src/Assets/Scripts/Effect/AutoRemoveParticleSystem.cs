/*
 * Destroys its GameObject once its ParticleSystem's main duration has passed after Start.
 */
using UnityEngine;

namespace Leaf.Effect
{
    public class AutoRemoveParticleSystem : MonoBehaviour
    {
        void Start()
        {
            var main = GetComponent<ParticleSystem>().main;
            // Needs a ParticleSystem on the same object. A looping system is still removed after
            // one duration.
            Invoke("Remove", main.duration);
        }
        private void Remove()
        {
            Destroy(gameObject);
        }
    }
}
