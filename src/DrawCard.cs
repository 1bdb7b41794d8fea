/*
 * Card with id 100 and mana cost 2, both set after Begin at Start.
 */
using UnityEngine;

public class DrawCard: Card
{
    void Start()
    {
        this.Begin();
        this.unitPrefab = 100;
        this.manaCost = 2;


    }
}
