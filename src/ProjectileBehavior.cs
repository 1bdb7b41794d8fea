/*
 * Single-target projectile: it destroys itself after three seconds of Update time, or on its first
 * collision with an object carrying a Unit, which then takes its damage.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProjectileBehavior : MonoBehaviour
{
    //will be changing these in implementation instead of inspector
    [SerializeField]
    private float Speed;
    private float Timer;
    private float Lifespan = 3f;
    public int damage;
   
    // Update is called once per frame
    void Update()
    {
        if (this.Timer < this.Lifespan)
        {
            this.Timer += Time.deltaTime;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Collisions with objects lacking a Unit leave the projectile in place until its lifespan
        // ends or it hits a unit.
        if (collision.gameObject.GetComponent<Unit>() != null)
        {
            collision.gameObject.GetComponent<Unit>().TakeDamage(damage);
            Destroy(this.gameObject);
        }
    }

    public int Damage
    {
        get
        {
            return this.damage;
        }
        set
        {
            this.damage = value;
        }
    }

    /// <summary>
    ///  Increases damage by specified amount
    /// </summary>
    /// <param name="damagey"></param>
    public void AddDamage(int damagey)
    {
        this.damage += damagey;
    }
    
}
