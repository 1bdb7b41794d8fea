/*
 * Base class for moving units: health and speed setters clamp into range, and steering picks a
 * heading from rays spread evenly around the unit. Awake builds the ray directions once.
 * calculateDirection then scores each ray by how closely it points along target, zeroes rays that
 * hit something within lookRadius, and sums the weighted rays into one heading. Only the direction
 * of target counts, because it is normalized.
 */
using UnityEngine;
[RequireComponent(typeof(Rigidbody2D))]
public abstract class Unit : MonoBehaviour
{
    public static int numRays = 12;

    // *Stats
    public int maxHealth;
    public int scalingHealth;
    private int currentHealth;
    public bool dead = false;


    public UnitStates state;
    public int attackDmg;
    public int scalingDmg;

    public float maxSpeed;
    private float currentSpeed;
    public Rigidbody2D rb;

    //For Soids
    public Vector2[] rayDirections;
    public float[] interest;
    public float[] danger;
    public float lookRadius;
    public Vector2 target;

    public abstract void TakeDamage(int damage);
    public abstract void Death();

    public virtual void Awake()
    {
        rayDirections = new Vector2[numRays];
        for (int i = 0; i < (numRays); i++)
        {
            // Example: with 12 rays, i = 3 gives 90 degrees, so the rotated Vector2.right points
            // straight up.
            float angle = i * 360f / numRays;
            rayDirections[i] = (Quaternion.Euler(0f, 0f, angle) * Vector2.right).normalized;
        }
    }

    public void Reset()
    {
        scalingDmg = 0;
        scalingHealth = 0;
    }

    public int CurrentHealth
    {
        get => currentHealth;
        set
        {
            // A value of zero or below marks the unit dead, and squareUnitTest's Update checks
            // that flag to call Death.
            if (value <= 0)
            {
                currentHealth = 0;
                dead = true;
            }
            else if (value > maxHealth)
            {
                // Healing past the cap is clamped: setting 12 with maxHealth 10 stores 10.
                currentHealth = maxHealth;
            }
            else
            {
                currentHealth = value;
            }

        }

    }


    /// <summary>
    /// current speed
    /// </summary>
    public float CurrentSpeed
    {
        get => currentSpeed;
        set
        {
            if (value < 0)
            {
                currentSpeed = 0;
            }
            else if (value > maxSpeed)
            {
                currentSpeed = maxSpeed;
            }
            else
            {
                currentSpeed = value;
            }

        }

    }

    /// <summary>
    /// Resets the speed of unit when disabled from slow
    /// </summary>
    public void resetSpeed()
    {
        currentSpeed = maxSpeed;
    }

    public virtual void increaseMaxHealth(int health)
    {
        maxHealth += health;
        // Keeps maxHealth at zero or above when a negative amount is added. currentHealth is left
        // unchanged.
        if (maxHealth <= 0)
        {
            maxHealth = 0; Debug.LogError("max health was set to below or equal to 0");
        }
        
    }

    public void setInterest()
    {
        for (int i = 0; i < numRays; i++)
        {
            // The dot product is the cosine between the ray and target. A ray pointing away scores
            // 0 after the Max, and an aligned ray scores 1.
            float result = Vector2.Dot(rayDirections[i], target.normalized);
            interest[i] = Mathf.Max(0, result);
        }
    }

    public void setDanger()
    {

        for (int i = 0; i < (numRays); i++)
        {
            danger[i] = 0;
            LayerMask Mask = LayerMask.GetMask(new string[] { "Enemies", "Collidable" });
            // Casts against the Enemies and Collidable layers. A hit on the unit's own object is
            // excluded by comparing instance IDs.
            RaycastHit2D[] hits = Physics2D.RaycastAll(rb.transform.position, rayDirections[i], lookRadius, Mask);
            foreach (RaycastHit2D hit in hits)
            {
                danger[i] = hit.collider != null && hit.collider.gameObject.GetInstanceID() != rb.gameObject.GetInstanceID() ? 1 : 0;
            }
        }

    }

    public void setTarget(Vector2 newTarget)
    {
        target = newTarget;
    }

    public Vector2 calculateDirection()
    {
        setInterest();
        setDanger();
        for (int i = 0; i < numRays; i++)
        {
            if (danger[i] > 0)
            {
                // Danger 1 drops a ray's interest to 0, so blocked rays add nothing to the sum
                // below.
                interest[i] = Mathf.Clamp01(interest[i] - danger[i]);
            }
        }
        Vector2 direction = Vector2.zero;
        for (int i = 0; i < numRays; i++)
        {
            direction += rayDirections[i] * interest[i];
        }


        // If every ray has zero interest, the result is the zero vector.
        return direction.normalized;
    }
}
