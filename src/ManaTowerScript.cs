/*
 * Mana building with 1 health and no schematic. It adds one to the manager's manaTowers count at
 * Start and subtracts one when dead, before Death runs.
 */
using UnityEngine;

public class ManaTowerScript : BuildingAbstract
{
    void Start()
    {
        maxHealth = 1;
        CurrentHealth = maxHealth;
        this.Schematic = null;
        GamePlayManager.Manager.manaTowers ++;
    }
    

    // Update is called once per frame
    void Update()
    {
        if (dead)
        {
            GamePlayManager.Manager.manaTowers--;
            Death();
        }
    }

}
