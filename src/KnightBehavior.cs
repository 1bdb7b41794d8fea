/*
 * Drives a melee enemy through a state machine in FixedUpdate. While searching, it steers along
 * the flow-field direction of its cell, blended with the interest and danger rays, and turns its
 * sprite the way it moves. Touching anything on the Buildings layer records that collider and
 * switches to attacking, where the knight stands still until every recorded building has left its
 * trigger; attack damages the first recorded building. On death it lowers the wave's remaining
 * count and destroys itself.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class KnightBehavior : Unit
{
    private Animator anim;
    private CapsuleCollider2D col;
    private SpriteRenderer rend;
    private HashSet<Collider2D> targetCol;
    void Start()
    {
        anim = gameObject.GetComponent<Animator>();
        rb = gameObject.GetComponent<Rigidbody2D>();
        col = gameObject.GetComponent<CapsuleCollider2D>();
        rend = gameObject.GetComponent<SpriteRenderer>();

        targetCol = new HashSet<Collider2D>();
        // The scaling values are copied from the prefab when the knight is spawned, so its stats
        // are fixed at spawn. With scalingHealth 5 and scalingDmg 1, a knight has 15 health and
        // deals 2 damage.
        maxHealth = 10 + scalingHealth;
        CurrentHealth = maxHealth;
        attackDmg = 1 + scalingDmg;
        maxSpeed = 4f;
        CurrentSpeed = maxSpeed;

        state = UnitStates.Searching;
        // One slot per steering ray, filled by setInterest and setDanger.
        interest = new float[numRays];
        danger = new float[numRays];

        lookRadius = 2f;
    }

    void FixedUpdate()
    {
        //Death
        if(dead){
            // Death takes priority over whatever state the knight was in.
            state = UnitStates.death;
        }

        switch(state){
            case UnitStates.Searching:{

                if(!this.dead){
                    setTarget(FlowFieldManager.Manager.GetPlayerDirection(this.gameObject.transform));
                    setInterest();
                    setDanger();
                    anim.SetBool("isWalking",true);
                    
                    var dir = calculateDirection();
                    Vector2 refVelocity = new Vector2();

                    // refVelocity is created fresh every step, so no smoothing velocity carries
                    // over between steps. The velocity eases toward dir times CurrentSpeed with a
                    // smoothing time of 0.1 s.
                    rb.velocity = Vector2.SmoothDamp(rb.velocity,dir * CurrentSpeed,ref refVelocity,0.1f);

                    // Moving right sets scale x to -1 to flip the sprite; zero x velocity keeps
                    // the last facing.
                    if(rb.velocity.x > 0){
                        gameObject.transform.localScale = new Vector3(-1,1,1);
                    }else if(rb.velocity.x < 0){
                        gameObject.transform.localScale = new Vector3(1,1,1);
                    }
                }
                break;}
            case UnitStates.Attacking:{
                // The knight stays still while attacking, and goes back to searching once no
                // recorded target remains.
                rb.velocity = Vector2.zero;
                if(targetCol.Count() == 0){
                    state = UnitStates.Searching;
                    anim.SetBool("isWalking",true);
                    anim.SetBool("isAttacking",false);
                    Debug.Log("no more");
                    break;
                }
                //attack braindead
                anim.SetBool("isWalking",false);
                anim.SetBool("isAttacking",true);
                break;}
            case UnitStates.death:{
                Death();
                break;}
            default:
                Debug.LogError("Yo somethings wrong with states");
                break;
        }
    }

    /// <summary>
    /// Lowers totalEnemiesRemaining by one, which WaveManager watches to end the wave. Destroy waits
    /// for the end of the frame, so the knight is disabled to keep later physics steps of the same
    /// frame from calling Death again.
    /// </summary>
    public override void Death(){
        WaveManager.Manager.totalEnemiesRemaining -= 1;
        enabled = false;
        Destroy(gameObject);
    }

    public override void TakeDamage(int damage){
        CurrentHealth -= damage;
        anim.ResetTrigger("hurt");
        anim.SetTrigger("hurt");
    }

    private void OnTriggerEnter2D(Collider2D collision){
        var mask = LayerMask.GetMask("Buildings");
        // This is true only when the collider's layer bit is already in the mask, meaning the
        // other object is on the Buildings layer. The HashSet ignores a collider that enters
        // twice.
        if(mask == (mask | 1 << collision.gameObject.layer)){
            state = UnitStates.Attacking;
            targetCol.Add(collision);
            anim.SetBool("isWalking",false);
            anim.SetBool("isAttacking",true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision){
        var mask = LayerMask.GetMask("Buildings");
        // Leaving the last recorded building returns the knight to searching. The walking and
        // attacking flags flip even when other buildings remain.
        if(targetCol.Count() > 0 && mask == (mask | 1 << collision.gameObject.layer)){
            targetCol.Remove(collision);
            if(targetCol.Count <= 0){
                state = UnitStates.Searching;
            }
            anim.SetBool("isWalking",true);
            anim.SetBool("isAttacking",false);
        }
    }

    /// <summary>
    /// Damages one building per call. Only the first entry is checked: if it is destroyed or dead
    /// it is dropped, and the new first entry, if present and alive, takes attackDmg. Which entry
    /// counts as first follows HashSet enumeration order.
    /// </summary>
    public void attack(){
        if(targetCol.Count == 0){
            return;
        }
        if(targetCol.First() == null || targetCol.First().GetComponent<BuildingAbstract>().dead){
            targetCol.Remove(targetCol.First());
        }

        BuildingAbstract ba;

        if(targetCol.Count > 0 && targetCol.First()!= null){
            ba = targetCol.First().GetComponent<BuildingAbstract>();
        }else{
            ba = null;
        }

        if(ba != null && !ba.dead){
            ba.TakeDamage(attackDmg);
        }
    }

    //mainly for debugging purposes
    void OnDrawGizmos() {
        // anim is set in Start, so the rays are drawn only after the knight has started. Red rays
        // have danger above zero and blue rays the rest; the yellow ray is the sum of ray
        // directions weighted by interest.
        if(anim!= null && danger != null)
        {
            Gizmos.color = Color.red;
            for (int i = 0; i < numRays; i++) {
                if (danger[i] > 0.0f) {
                    Gizmos.DrawRay(this.gameObject.transform.position, rayDirections[i]);
                }
            }
            Gizmos.color = Color.blue;
            for (int i = 0; i < numRays; i++) {
                if (danger[i] <= 0.0f) {
                    Gizmos.DrawRay(this.gameObject.transform.position, rayDirections[i]);
                }
            }
            
            Gizmos.color = Color.yellow;
            Vector2 resultDirection = Vector2.zero;
            for (int i = 0; i < numRays; i++)
            {
                resultDirection += rayDirections[i] * interest[i];
            }
            Gizmos.DrawRay(this.gameObject.transform.position, resultDirection);
        }
    }
}
