/*
 * WallCard, with id 0 and mana cost 1; Start calls Begin, then overwrites any inspector values for
 * both.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WallCard : Card
{
    // Start is called before the first frame update
    void Start()
    {
        //check file "Card" for this.Begin definition

        this.Begin();
        this.unitPrefab = (int)Tower.wall;
        this.manaCost = 1;


    }
}
