/*
 * Enumerates controller states numbered 1 to 6, with Idle set to 8.
 */
using UnityEngine;

public enum AIControllerState {
    EatFood = 1,
    Track,
    LookForSame,
    LookForDif,
    Elude,
    TrackAI,
    Idle = 8,
}
