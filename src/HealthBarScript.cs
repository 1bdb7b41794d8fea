/*
 * Drives a UI Slider as a health bar: SetMaxHealth sets both range and value to full, SetHealth
 * moves the value, and setRotation resets local scale to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBarScript : MonoBehaviour
{
    public Slider slider;
    public void SetMaxHealth(int maxHealth)
    {
        slider.maxValue = maxHealth;
        slider.value = maxHealth;
        
    }

    public void SetHealth(int health)
    {
        slider.value = health;
    }

    public void setRotation()
    {
        this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
    }
   
}
