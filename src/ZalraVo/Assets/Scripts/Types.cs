using MelvoVel.Foundation;
using UnityEngine;

public enum Direction
{
    None,
    Right = 1,
    Left = -1
}
