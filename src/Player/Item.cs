/*
 * Items a player can carry; the chess-piece enum reuses the Pawn, King and Tower values.
 */
using Game;
using UnityEngine;

namespace Player
{
    public enum Item
    {
        Knife, Key, Pawn, King, Tower, HourPointer, MinutePointer, FireFork, Fuse
    }
}
