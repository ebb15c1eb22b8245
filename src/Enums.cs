/*
 * Movement states: Mode drives the arrive, stop and return cycle in Trap, and WalkMode drives the
 * walk-then-climb path in Walker.
 */
using UnityEngine;

internal enum Mode
{
    Arrive =0,
    Stop = 1,
    GoBack = 2
}

internal enum WalkMode
{
    Walk = 0,
    Up,
}
