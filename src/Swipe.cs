/*
 * Directions that MobileController reports and PlayerMovement.CheckSwipe maps to movement axes.
 */
using UnityEngine;

public enum Swipe
{
    Left,
    Right,
    Up,
    Down
}
