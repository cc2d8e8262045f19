using Player;
using UnityEngine;
using UnityEngine.Events;

namespace Game
{
    /// <summary>
    /// A puzzle the camera zooms into: cameraMount and cameraSize are its detail view.
    /// </summary>
    public class Puzzle : Interactable.ResetableInteractibleObject
    {
        public Transform cameraMount;
        public float cameraSize;

        public bool zoomIn = true;

        public UnityEvent solved = new UnityEvent();

        /// <summary>
        /// The detail view toggles before the interaction, so Interacted sees the new view.
        /// </summary>
        public override void FireInteract(PlayerController controller)
        {
            if (zoomIn)
            {
                controller.cam.ToggleDetailView(this);
            }

            base.FireInteract(controller);
        }

        protected void FireSolve()
        {
            solved.Invoke();
        }
    }
}
