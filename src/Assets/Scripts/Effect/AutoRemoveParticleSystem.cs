using UnityEngine;

namespace Leaf.Effect
{
    public class AutoRemoveParticleSystem : MonoBehaviour
    {
        void Start()
        {
            var main = GetComponent<ParticleSystem>().main;
            float destoryTime = main.duration;
            Invoke("Remove", destoryTime);
        }
        private void Remove()
        {
            Destroy(gameObject);
        }
    }
}
