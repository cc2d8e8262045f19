/*
 * A rune that can be activated once: it turns its material to active and reports itself to the
 * RunePuzzle above it. Reset or Deactivate puts it back to inactive.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game.Puzzles
{
    public class RuneDoorInteractible : Interactable.ResetableInteractibleObject
    {
        public RunePuzzle puzzle;
        public bool isActivated;

        public Material activeMaterial;
        public Material inactiveMaterial;
        
        public Renderer renderer;

        public UnityEvent valid = new UnityEvent();

        private void Start()
        {
            // Both fields are looked up here, replacing anything assigned in the inspector.
            puzzle = gameObject.GetComponentInParent<RunePuzzle>();
            renderer = GetComponent<Renderer>();
            ResetObject();
        }

        protected override void Interacted(Player.PlayerController controller)
        {
            // The guard keeps each rune from being recorded twice until the puzzle resets it.
            if (!isActivated)
            {
                isActivated = true;
                renderer.material = activeMaterial;
                puzzle.ActivateRune(gameObject);
            }
        }

        protected override void ResetObject()
        {
            isActivated = false;
            renderer.material = inactiveMaterial;
        }

        public void Deactivate()
        {
            ResetObject();
        }
    }
}
