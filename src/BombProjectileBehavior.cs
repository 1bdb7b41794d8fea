/*
 * Self-destructing splash projectile: Update counts down a three-second life. On its first
 * collision, if its damage is positive, it deals that damage to every collider on the "Enemies"
 * layer within SplashRange of its position, then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class BombProjectileBehavior : MonoBehaviour
{
    //will be changing these in implementation instead of inspector
    [SerializeField]
    private float Speed;
    private float Timer;
    private float Lifespan = 3f;
    public  int damage;
    public int SplashRange;
   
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
        // A bomb with zero or negative damage ignores collisions and only disappears when its
        // lifespan runs out.
        if (this.Damage > 0)
        {
            var hits = Physics2D.OverlapCircleAll(transform.position,SplashRange,LayerMask.GetMask("Enemies"));
            foreach (var enemy in hits)
            {
                // Every enemy inside the circle takes the full damage; distance from the centre
                // doesn't reduce it.
                enemy.GetComponent<Unit>().TakeDamage(damage);
            }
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
