/*
 * Card with id 3 and mana cost 8, both set after Begin at Start.
 */
using UnityEngine;

public class FreezeCard : Card
{
    void Start()
    {
        this.Begin();
        this.unitPrefab = (int)Tower.freeze;
        this.manaCost = 8;


    }
}
