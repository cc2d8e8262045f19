/*
 * A clock puzzle. The player first hands in both pointers, each removed from their inventory and
 * shown. After that, each move turns a hand 30 degrees, and the puzzle solves once when both hands
 * point to zero. Reset hides the pointers again, clears their flags and restores the hands'
 * starting angles.
 */
using UnityEngine;

namespace Game.Puzzles
{
    public class ClockPuzzle : Puzzle
    {
        public GameObject hourPointer;
        public GameObject minutePointer;

        private bool _hourPointer = false;
        private bool _minutePointer = false;

        private float _hourRot = 0;
        private float _minuteRot = 0;

        private bool _solved = false;

        private void Start()
        {
            // Start only records these angles; they are applied only when ResetObject runs.
            _hourRot = 120;
            _minuteRot = 240;
        }

        private bool Complete => _hourPointer && _minutePointer;
        /// <summary>
        /// Each pointer is taken independently, so a call can install one hand and leave the other
        /// for later.
        /// </summary>
        public void CheckItems(Player.PlayerController controller)
        {
            if (controller.RemoveItem(Player.Item.HourPointer))
            {
                hourPointer.SetActive(true);
                _hourPointer = true;
            }
            
            if (controller.RemoveItem(Player.Item.MinutePointer))
            {
                minutePointer.SetActive(true);
                _minutePointer = true;
            }
        }

        public void MoveHour()
        {
            if (Complete && !_solved)
            {
                Vector3 euler = hourPointer.transform.localRotation.eulerAngles;
                // Twelve steps make a full turn. From the 120 degree start the hour hand needs 8
                // moves to reach 360, read back as 0. The minute hand at 240 needs 4.
                hourPointer.transform.localRotation = Quaternion.Euler(0,0, euler.z + 30);
                Check();
            }
        }

        public void MoveMinute()
        {
            if (Complete && !_solved)
            {
                Vector3 euler = minutePointer.transform.localRotation.eulerAngles;
                minutePointer.transform.localRotation = Quaternion.Euler(0,0, euler.z + 30);
                Check();
            }
        }

        private void Check()
        {
            if (Complete && !_solved)
            {
                // The threshold absorbs float drift from repeated quaternion round trips, on either
                // side of zero: a value just under 360 counts too.
                if (Mathf.Abs(Mathf.DeltaAngle(hourPointer.transform.localRotation.eulerAngles.z, 0)) < 0.1)
                {
                    if (Mathf.Abs(Mathf.DeltaAngle(minutePointer.transform.localRotation.eulerAngles.z, 0)) < 0.1)
                    {
                        _solved = true;
                        FireSolve();
                    }
                }
            }
        }

        protected override void ResetObject()
        {
            // Clearing the pointer flags means both pointers must be handed in again before the
            // hands can move.
            _solved = false;
            
            _hourPointer = false;
            _minutePointer = false;
            
            hourPointer.transform.localRotation = Quaternion.Euler(0,0,_hourRot);
            minutePointer.transform.localRotation = Quaternion.Euler(0,0, _minuteRot);
            
            hourPointer.SetActive(false);
            minutePointer.SetActive(false);
        }
    }
}
