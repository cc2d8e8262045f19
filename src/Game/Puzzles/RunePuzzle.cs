/*
 * A rune puzzle solved by activating runes in the solution's order. Each rune reports through
 * ActivateRune in the order it was pressed. Check compares the two lists once they are the same
 * length and resets every rune on a mismatch. After solving, interacting with the puzzle moves the
 * player to the next room.
 */
using System.Collections.Generic;
using Player;
using UnityEngine;

namespace Game.Puzzles
{
    public class RunePuzzle : Puzzle
    {
        public List<GameObject> solution = new List<GameObject>();
        public List<GameObject> activatedRunes = new List<GameObject>();
        public RuneDoorInteractible[] runes = new RuneDoorInteractible[0];

        private bool _solved = false;
        private bool _firstSolve = false;

        public bool isSolved => _solved;

        public Room next;
        public Transform entry;

        void Start()
        {
            runes = GetComponentsInChildren<RuneDoorInteractible>();
        }

        public void ActivateRune(GameObject rune)
        {
            activatedRunes.Add(rune);
            Check();
        }

        protected override void Interacted(PlayerController controller)
        {
            // The first interaction after solving only zooms back out; later ones teleport the
            // player and switch the camera.
            if (_firstSolve)
            {
                _firstSolve = false;
                zoomIn = false;
                return;
            }
            if (!_solved)
            {
                return;
            }
            
            zoomIn = false;
            controller.SetPosition(entry);
            controller.cam.SwitchRoom(next);
        }
        
        private void Check()
        {
            // No comparison is made until as many runes are active as the solution lists. With
            // solution A, B, C and presses A, C, B, the check fails at index 1 and everything
            // resets.
            if (_solved || activatedRunes.Count != solution.Count)
            {
                return;
            }

            for (int i = 0; i < solution.Count; i++)
            {
                if (solution[i] != activatedRunes[i])
                {
                    ResetObject();
                    return;
                }
            }

            _solved = true;
            _firstSolve = true;
            FireSolve();
        }

        protected override void ResetObject()
        {
            activatedRunes.Clear();

            foreach (RuneDoorInteractible rune in runes)
            {
                rune.Deactivate();
            }

            _solved = false;
        }
    }
}
