/*
 * Calling Process fires active when the target's own active flag is set, otherwise inactive;
 * activeSelf ignores parents, so a target hidden only by an inactive parent still counts as
 * active.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Check
{
    public class ActiveCheck : MonoBehaviour
    {
        public UnityEvent active = new UnityEvent();
        public UnityEvent inactive = new UnityEvent();

        public GameObject target;
        
        public void Process()
        {
            if (target.activeSelf)
            {
                active.Invoke();
            }
            else
            {
                inactive.Invoke();
            }
        }
    }
}
