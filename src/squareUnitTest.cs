using UnityEngine;

public class squareUnitTest : Unit
{

    // Start is called before the first frame update
    void Start()
    {
        maxHealth = 10;
        CurrentHealth = maxHealth;
        attackDmg = 1;
        maxSpeed = 2;
        CurrentSpeed = maxSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        if (dead)
        {
            Death();
        }
    }


    public override void Death()
    {
        Destroy(gameObject);
    }

    public override void TakeDamage(int damage)
    {
        CurrentHealth -= damage;
    }
}
