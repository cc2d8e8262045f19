/*
 * Contract for anything a player controller can trigger by interacting.
 */
using Player;

namespace Interactable
{
    public interface IInteractable
    {
        void FireInteract(PlayerController controller);
    }
}
