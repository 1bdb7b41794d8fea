/*
 * Card with id 4 and mana cost 3, both set after Begin at Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ManaCard : Card
{

    // Start is called before the first frame update
    void Start()
    {
        this.Begin();
        this.unitPrefab = (int)Tower.mana;
        this.manaCost = 3;


    }
}
