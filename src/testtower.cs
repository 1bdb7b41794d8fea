/*
 * Drives a shooting tower. AddEnemy and RemoveEnemy keep a queue of units in range. While that
 * queue is non-empty, Update advances Timer and fires the "Attack" animator trigger each time
 * Timer reaches AttackSpeed. Attack aims at the first queued unit and launches a projectile along
 * the offset to it. It also mirrors the tower and its health canvas to face the shot. Damage
 * follows whichever projectile component the prefab carries.
 */
using System.Collections.Generic;
using UnityEngine;

// GENERIC/ALL PURPOSE Test Tower Script

public class testtower : BuildingAbstract
{
    [SerializeField] private CircleCollider2D HitboxDetection;
    public Transform target;
    public Transform LaunchOffset;
    public GameObject ProjectilePrefab;
    public float Timer;
    public float AttackSpeed;
    public float ShootingPower;
    /// <summary>
    /// Units in arrival order. Index 0 is the one Attack aims at.
    /// </summary>
    private List<Unit> Enemies;
    /// <summary>
    /// Changed together with Enemies by AddEnemy and RemoveEnemy, and used by Update to gate the
    /// timer.
    /// </summary>
    private int EnemyCount;
    public RectTransform healthFill;
    public Canvas healthfill2;


    // Animator into the game
    public Animator animator;
 
    private Vector2 myPos, direction;

    // Start is called before the first frame update
    void Start()
    {
        CurrentHealth = maxHealth;

        // ProjectileBehavior is checked before BombProjectileBehavior. If the prefab has neither,
        // Damage keeps its existing value.
        if (ProjectilePrefab.GetComponent<ProjectileBehavior>() != null) {
            Damage = ProjectilePrefab.GetComponent<ProjectileBehavior>().Damage;
        }
        else if (ProjectilePrefab.GetComponent<BombProjectileBehavior>() != null)
        {
            Damage = ProjectilePrefab.GetComponent<BombProjectileBehavior>().Damage;
        }

        // Declaring Animator
        animator = gameObject.GetComponent<Animator>();
        Enemies = new List<Unit>();
    }



    // Update is called once per frame
    void Update()
    {
        if (dead)
        {
            Death();
        }
      
        // Timer only advances while enemies are queued. For example, with AttackSpeed 1.5 the
        // trigger fires roughly every 1.5 seconds of enemy presence.
        if (Timer < AttackSpeed && EnemyCount != 0)
        {
            Timer += Time.deltaTime;
        }
        else if(Timer >= AttackSpeed && EnemyCount > 0)
        {
            // Clears any trigger still pending before setting it again, so each cycle requests a
            // single attack.
            animator.ResetTrigger("Attack");
            Timer = 0;
            // Animation Trigger
            animator.SetTrigger("Attack");


          

        }

    }


    public void AddEnemy(Unit unit)
    {
        Enemies.Add(unit);
        EnemyCount++;
    }

    public void RemoveEnemy(Unit unit)
    {
        Enemies.Remove(unit);
        EnemyCount--;
    }



    public void Attack()
    {
        if (EnemyCount > 0) {
            target = Enemies[0].GetComponent<Transform>();
        }
        // With an empty queue, target keeps whatever value it already had.
        if (target != null)
        {
            GameObject droppedPrefab = Instantiate(ProjectilePrefab, LaunchOffset.position, transform.rotation);
            direction = ((Vector2)target.position - (Vector2)LaunchOffset.position);
            // The offset is not normalized, so speed grows with distance: a target 4 units away
            // with ShootingPower 2 gives speed 8.
            droppedPrefab.GetComponent<Rigidbody2D>().velocity = direction * ShootingPower;

            // Flip Tower on target side
            if (direction.x < 0)
            {
                // A negative x scale mirrors the tower to face left. The health canvas gets the
                // same sign flip and keeps its magnitude.
                gameObject.transform.localScale = new Vector3(-1, 1, 1);
                healthfill2.GetComponent<RectTransform>().localScale = new Vector3(-0.0007970041f, healthfill2.GetComponent<RectTransform>().localScale.y, healthfill2.GetComponent<RectTransform>().localScale.z);

            }
            else
            {
                gameObject.transform.localScale = new Vector3(1, 1, 1);
                healthfill2.GetComponent<RectTransform>().localScale = new Vector3(0.0007970041f, healthfill2.GetComponent<RectTransform>().localScale.y, healthfill2.GetComponent<RectTransform>().localScale.z);

            }
        }
    }

    public override void AddDamage(int damagey)
    {
        if (ProjectilePrefab.GetComponent<ProjectileBehavior>() != null)
        {
            // Changes the damage on the object ProjectilePrefab references, so projectiles
            // instantiated afterwards carry it. Damage is then re-read to match.
            ProjectilePrefab.GetComponent<ProjectileBehavior>().AddDamage(damagey);
            Damage = ProjectilePrefab.GetComponent<ProjectileBehavior>().Damage;
            Debug.Log("Regular Projectile Damage");
        }
        else if (ProjectilePrefab.GetComponent<BombProjectileBehavior>() != null)
        {
            ProjectilePrefab.GetComponent<BombProjectileBehavior>().AddDamage(damagey);
            Damage = ProjectilePrefab.GetComponent<BombProjectileBehavior>().Damage;
            Debug.Log("Bomb Projectile Damage");
        }
    }
}
