using Player;
using UnityEngine;
using UnityEngine.Events;

namespace Interactable
{
    /// <summary>
    /// A clickable whose interact listeners get the player; the game controller puts it back to its
    /// start.
    /// </summary>
    public class ResetableInteractibleObject : MonoBehaviour, IInteractable
    {
        [System.Serializable]
        public class InteractEvent : UnityEvent<PlayerController>{}

        public InteractEvent interact = new InteractEvent();

        public virtual void FireInteract(PlayerController controller)
        {
            interact.Invoke(controller);
            Interacted(controller);
        }

        public void ResetToStart()
        {
            ResetObject();
        }

        protected virtual void Interacted(PlayerController controller)
        {
        }

        protected virtual void ResetObject()
        {
        }
    }
}
