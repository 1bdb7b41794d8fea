/*
 * Card with id 6 and mana cost 3, both set after Begin at Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DamageCard : Card
{
    void Start()
    {
        this.Begin();
        this.unitPrefab = (int)Tower.damage;
        this.manaCost = 3;


    }




}
