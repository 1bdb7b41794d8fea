/*
 * Slowing tower: it starts at full health, calls Death while dead is set, and sets or resets a
 * Unit's speed when asked.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class IceTower : BuildingAbstract
{

    [SerializeField]
    private CircleCollider2D HitboxDetection; 
    public float SlowMult;
    public float SlowRadius;
    

    void Start()
    {
        
        CurrentHealth = maxHealth;
        
    }


    // Update is called once per frame
    void Update()
    {
        if (dead)
        {
            Death();
           
        }
    }

    public void ResetEnemySpeed(Unit unit)
    {
        
        unit.resetSpeed();
        Debug.Log("Removed Enemy");

    }

    public void SlowEnemy(Unit unit)
    {
        // Speed is set from maxSpeed, not the current speed, so repeated slows don't stack:
        // maxSpeed 4 with SlowMult 0.5 gives 2 every time.
        unit.CurrentSpeed = unit.maxSpeed * SlowMult;
        

    }
}
