/*
 * Lists the phases the game moves through, from start to defeat.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum GameStates
{
    start,
    building,
    defense,
    upgradeStart,
    upgradeWait,
    paused,
    defeat
}
