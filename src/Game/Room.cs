using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// What IsoCam shows of a room; walls are numbered as IsoCam.ShowWalls numbers them.
    /// </summary>
    public class Room : MonoBehaviour
    {
        public Transform cameraPivot;
        public Transform cameraMount;
        public float cameraSize;
        public float wallOffset;
        public List<GameObject> walls = new List<GameObject>();
    }
}
