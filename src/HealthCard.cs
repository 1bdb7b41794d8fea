/*
 * Card with id 5 and mana cost 3, both set after Begin at Start.
 */
using UnityEngine;


public class HealthCard : Card
{

    // Start is called before the first frame update
    void Start()
    {
        this.Begin();
        this.unitPrefab = (int)Tower.health;
        this.manaCost = 3;


    }
}
