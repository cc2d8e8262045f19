/*
 * Calling Process fires valid only when the animator's current base-layer state matches none of
 * the listed names. The layer index is cached in Start, so Process relies on Start having run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Check
{
    public class IfNotInStates : MonoBehaviour
    {
        public string[] states = new string[0];
        public UnityEvent valid = new UnityEvent();

        public Animator animator;

        private int _layerIndex;

        private void Start()
        {
            _layerIndex = animator.GetLayerIndex("Base Layer");
        }

        public void Process()
        {
            // An empty states array makes Any return false, so valid then fires on every call.
            if (states.Any(s => animator.GetCurrentAnimatorStateInfo(_layerIndex).IsName(s)))
            {
                return;
            }
            
            valid.Invoke();
        }
    }
}
