using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The player's hands, one entry for each item held, and the camera.
    /// </summary>
    public class PlayerController : MonoBehaviour
    {
        public IsoCam cam;
        public List<Item> items = new List<Item>();

        public void AddItem(Item item)
        {
            items.Add(item);
        }

        public bool RemoveItem(Item item)
        {
            return items.Remove(item);
        }

        public void SetPosition(Transform target)
        {
            transform.position = target.position;
        }
    }
}
