/*
 * A chessboard square where the player swaps pieces. Interacting takes the first chess piece the
 * player carries, puts it on the square and hands back the piece that was there. If the player
 * carries none, the square is emptied and its piece is returned. SetModel moves one of the three
 * shared models onto the square to show the current piece. Reset puts the inspector's starting
 * piece back.
 */
using Player;
using UnityEngine;
using UnityEngine.Events;
namespace Game.Puzzles
{
    public class ChessSpotInteractible : Interactable.ResetableInteractibleObject
    {
        [System.Serializable]
        public class ChessSpotEvent : UnityEvent<ChessPiece>{}

        public ChessSpotEvent valid = new ChessSpotEvent();

        public Transform modelPosition;

        public GameObject kingModel;
        public GameObject towerModel;
        public GameObject pawnModel;
        private GameObject _currentModel;
        /// <summary>
        /// Piece now on the square; piece holds the starting piece that Start and reset restore.
        /// </summary>
        private ChessPiece _currentPiece;

        public ChessPiece piece = ChessPiece.None;

        /// <summary>
        /// When the placed piece equals this, valid fires with it; None disables the check.
        /// </summary>
        public ChessPiece wantedPiece = ChessPiece.None;

        private void Start()
        {
            _currentPiece = piece;
            SetModel();
        }

        private void SetModel()
        {
            // Hides the previous model first, so emptying the square leaves nothing shown; a model
            // that another square has taken since (on a reset) stays shown there.
            if (_currentModel != null && _currentModel.transform.parent == transform)
            {
                _currentModel.SetActive(false);
            }

            switch (_currentPiece)
            {
                case ChessPiece.Pawn:
                    _currentModel = pawnModel;
                    break;
                case ChessPiece.King:
                    _currentModel = kingModel;
                    break;
                case ChessPiece.Tower:
                    _currentModel = towerModel;
                    break;
                case ChessPiece.None:
                    _currentModel = null;
                    break;
            }

            if (_currentModel == null)
            {
                return;
            }

            _currentModel.SetActive(true);
            // Reparenting marks this square as the model's owner, which the parent test at the top
            // of this method checks on the next call.
            _currentModel.transform.parent = transform;
            _currentModel.transform.position = modelPosition.position;
        }

        protected override void Interacted(PlayerController controller)
        {
            ChessPiece originalPiece = _currentPiece;

            // GetValues yields Pawn, King, Tower, None in value order, so a player holding several
            // pieces gives up a pawn before a king or a tower.
            foreach (ChessPiece piece in System.Enum.GetValues(typeof(ChessPiece)))
            {
                // None is skipped because its value 5, cast to Item, would name HourPointer.
                // RemoveItem returning true is what ends the search after one piece.
                if (piece != ChessPiece.None && controller.RemoveItem((Item)piece))
                {
                    _currentPiece = piece;

                    if (wantedPiece != ChessPiece.None && _currentPiece == wantedPiece)
                    {
                        valid.Invoke(wantedPiece);
                    }
                    
                    SetModel();
                    
                    // The old piece is returned only after the new one has been taken, so the swap
                    // never leaves the player holding both.
                    if (originalPiece != ChessPiece.None)
                    {
                        controller.AddItem((Item)originalPiece);
                    }
                    
                    return;
                }
            }
            
            // The player held no chess piece, so interacting empties the square and hands its
            // piece back.
            if (originalPiece != ChessPiece.None)
            {
                controller.AddItem((Item)originalPiece);
            }
            
            _currentPiece = ChessPiece.None;
            
            if (wantedPiece != ChessPiece.None && _currentPiece == wantedPiece)
            {
                valid.Invoke(wantedPiece);
            }
            SetModel();
        }

        protected override void ResetObject()
        {
            _currentPiece = piece;
            SetModel();
        }

        /// <summary>
        /// Values are tied to Item so that casts between the two enums map piece to item directly.
        /// None follows Tower and takes the next value.
        /// </summary>
        public enum ChessPiece
        {
            Pawn = Item.Pawn, King = Item.King, Tower = Item.Tower, None
        }
    }
}
