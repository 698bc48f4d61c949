/*
 * Name-only row that adds nothing to the shared id and name.
 */
using UnityEngine;
[System.Serializable]
public class RobotNameData :Data
{
}
