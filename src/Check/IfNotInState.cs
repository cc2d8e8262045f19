/*
 * Calling Process fires valid unless the animator's current base-layer state matches the named
 * state. Start caches the layer index, so Process relies on Start having run first.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Check
{
    public class IfNotInState : MonoBehaviour
    {
        public UnityEvent valid = new UnityEvent();

        public Animator animator;
        public string state;

        private int _layerIndex;

        private void Start()
        {
            _layerIndex = animator.GetLayerIndex("Base Layer");
        }

        public void Process()
        {
            if (!animator.GetCurrentAnimatorStateInfo(_layerIndex).IsName(state))
            {
                valid.Invoke();
            }
        }
    }
}
