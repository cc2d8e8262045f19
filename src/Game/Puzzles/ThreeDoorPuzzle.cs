/*
 * A door puzzle that hides or shows a list of objects. When doReset is set, ResetGame fires an
 * interaction as the given player, then resets the whole game.
 */
using Player;
using UnityEngine;

namespace Game.Puzzles
{
    public class ThreeDoorPuzzle : Puzzle
    {
        public bool doReset = true;
        public GameObject[] toHide = new GameObject[0];
        
        public void Hide()
        {
            foreach (GameObject o in toHide)
            {
                o.SetActive(false);
            }
        }

        public void Show()
        {
            foreach (GameObject o in toHide)
            {
                o.SetActive(true);
            }
        }
        
        public GameController gameController;
        public PlayerController player;
        
        public void ResetGame()
        {
            if (doReset)
            {
                FireInteract(player);
                gameController.ResetGame();
            }
        }
    }
}
