/*
 * Shared health, damage and death handling for towers. The CurrentHealth setter clamps every
 * change into [0, maxHealth] and raises the dead flag at zero; subclasses poll that flag in Update
 * before calling Death. Death disables the collider, asks the flow field to update and unregisters
 * the building from the gameplay manager before destroying it.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BuildingAbstract : MonoBehaviour
{
    public int maxHealth;
    private int currentHealth;
    public bool dead;
    public int currentDamage;
    /// <summary>
    /// Health and damage cards applied to this prefab in the current run; GamePlayManager.Start
    /// takes them back out.
    /// </summary>
    public int healthUpgrades, damageUpgrades;
    public SpriteRenderer Schematic;
    public HealthBarScript healthBar;
    
    public int CurrentHealth
    {
        get
        {
            return this.currentHealth;
        }
        set
        {


            if (value <= 0)
            {
                this.currentHealth = 0;
                this.dead = true;
            }
            else if (value > this.maxHealth)
            {
                this.currentHealth = this.maxHealth;
            }
            else
            {
                // SetMaxHealth refills the slider to full, so TakeDamage calls SetHealth
                // afterwards to show the real value.
                this.currentHealth = value;

                if(healthBar != null)
                {
                    healthBar.SetMaxHealth(maxHealth);
                }
            }

        }
    }

    /// <summary>
    /// Reduces building HP by specified amount
    /// </summary>
    /// <param name="damage"></param>
    public virtual void TakeDamage(int damage)
    {
        // Example: maxHealth 10 with 7 health left and damage 15 gives -8, which the setter turns
        // into 0 with dead = true.
        this.CurrentHealth -= damage;

        if(healthBar != null)
        {
            healthBar.SetHealth(CurrentHealth);
        }

    }

    public virtual void Death()
    {
        // Destroy is deferred to the end of the frame, so disabling the collider first keeps
        // physics queries made in the same frame from finding this building.
        gameObject.GetComponent<Collider2D>().enabled = false;
        FlowFieldManager.Manager.UpdateFlowField();
        GamePlayManager.Manager.instantiatedBuildings.Remove(gameObject);
        Destroy(this.gameObject);

    }

    public void SchematicOn()
    {
        if(Schematic == null)
        {
            return;
        }
        Schematic.enabled = true;
    }

    public void SchematicOff()
    {
        if (Schematic == null)
        {
            return;
        }
        Schematic.enabled = false;
    }

    public int Damage
    {
        get
        {
            return this.currentDamage;
        }
        set
        {
            // Damage never goes below zero; any negative value becomes 0.
            if (value <= 0)
            {

                this.currentDamage = 0;
            }
            else
            {
                Debug.Log("Changing: " + value.ToString());
                this.currentDamage = value;
            }
        }
    }

    /// <summary>
    ///  Increases damage by specified amount
    /// </summary>
    /// <param name="damagey"></param>
    public virtual void AddDamage(int damagey)
    {

    }
}
