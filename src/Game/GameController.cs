/*
 * Holds the level: on its first frame it hands the start room to the camera's Init, and ResetGame
 * puts back every resettable clickable on this object or below it.
 */
using Interactable;
using UnityEngine;

namespace Game
{
    public class GameController : MonoBehaviour
    {
        public IsoCam cam;
        public Room startRoom;

        private void Start()
        {
            cam.Init(startRoom);
        }

        /// <summary>
        /// Hidden objects are reset too.
        /// </summary>
        public void ResetGame()
        {
            foreach (ResetableInteractibleObject o in GetComponentsInChildren<ResetableInteractibleObject>(true))
            {
                o.ResetToStart();
            }
        }
    }
}
