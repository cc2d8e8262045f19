/*
 * A lights puzzle with four lamps. Once the fuse is installed, each button flips a fixed set of
 * lamps, and the puzzle solves once when every lamp is on. Each lamp's material is swapped to the
 * on or off material as it flips. Reset turns all lamps off and removes the fuse.
 */
using UnityEngine;

namespace Game.Puzzles
{
    public class LightTogglerPuzzle : Puzzle
    {
        [System.Serializable]
        public class Lamp
        {
            public Renderer renderer;
            public bool on;

            public void Toggle(LightTogglerPuzzle puzzle)
            {
                on = !on;
                renderer.material = on ? puzzle.on : puzzle.off;
            }
        }
        /// <summary>
        /// Press indexes lamps 0 to 3, so the array needs at least four entries.
        /// </summary>
        public Lamp[] lamps = new Lamp[4];

        public Material on;
        public Material off;
        
        public bool fuseInstalled = false;
        private bool _solved = false;

        /// <summary>
        /// Resetting at start gives every lamp the off material, whatever the inspector shows.
        /// </summary>
        private void Start()
        {
            ResetObject();
        }
        
        private void Check()
        {
            if (_solved)
            {
                return;
            }
            
            foreach (Lamp lamp in lamps)
            {
                if (!lamp.on)
                {
                    return;
                }
            }

            _solved = true;
            FireSolve();
        }

        /// <summary>
        /// Button 0 flips lamps 0 and 1, button 1 flips lamp 1, button 2 flips lamps 0 and 2, and
        /// button 3 flips lamps 1, 2 and 3. From all off, pressing 3, 0, then 1 turns every lamp
        /// on. Any other number flips nothing but still runs Check.
        /// </summary>
        public void Press(int button)
        {
            if (!fuseInstalled || _solved)
            {
                return;
            }
            
            switch (button)
            {
                case 0:
                    lamps[0].Toggle(this);
                    lamps[1].Toggle(this);
                    break;
                case 1:
                    lamps[1].Toggle(this);
                    break;
                case 2:
                    lamps[0].Toggle(this);
                    lamps[2].Toggle(this);
                    break;
                case 3:
                    lamps[3].Toggle(this);
                    lamps[1].Toggle(this);
                    lamps[2].Toggle(this);
                    break;
            }
            
            Check();
        }

        public void InstallFuse()
        {
            fuseInstalled = true;
        }

        protected override void ResetObject()
        {
            fuseInstalled = false;
            _solved = false;
            
            foreach (Lamp lamp in lamps)
            {
                lamp.on = false;
                lamp.renderer.material = off;
            }
        }
    }
}
