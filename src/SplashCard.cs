/*
 * Card with id 2 and mana cost 2; Start calls Begin, then overwrites any inspector values.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SplashCard : Card
{
    // Start is called before the first frame update
    void Start()
    {
        //check file "Card" for this.Begin definition

        this.Begin();
        this.unitPrefab = (int)Tower.splash;
        this.manaCost = 2;


    }
}
