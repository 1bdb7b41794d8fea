/*
 * Declares unit behaviour states and the kinds of buildable tower.
 */
using UnityEngine;

public enum UnitStates{
    Searching,
    Attacking,
    death,
}

internal enum Tower
{
    wall,
    peaShooter,
    splash,
    freeze,
    mana,
    health,
    damage
}
