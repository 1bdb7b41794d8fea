using UnityEngine;

public class Wall : BuildingAbstract
{
    // Start is called before the first frame update
    void Start()
    {
        maxHealth = 5;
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
}
