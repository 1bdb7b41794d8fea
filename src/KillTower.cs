/*
 * Each press of the 1 key deals 1 damage to the assigned building through TakeDamage.
 */
using UnityEngine;

public class KillTower : MonoBehaviour
{
   
  public BuildingAbstract building;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("1"))
        {
            building.TakeDamage(1);
        }
    }
}
