/*
 * Card with id 1 and mana cost 1; Start calls Begin, then overwrites any inspector values.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PeaShooterCard : Card
{
    // Start is called before the first frame update
    void Start()
    {
        //check file "Card" for this.Begin definition

        this.Begin();
        this.unitPrefab = (int)Tower.peaShooter;
        this.manaCost = 1;


    }
}
