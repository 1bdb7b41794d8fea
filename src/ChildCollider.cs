/*
 * Relays trigger contacts of this child's collider to the parent testtower. The Unit of an
 * entering collider goes to AddEnemy, and that of a leaving one goes to RemoveEnemy.
 */
using UnityEngine;

public class ChildCollider : MonoBehaviour
{
    
    public CircleCollider2D Hitboxcollider;
    private Unit unit; 

    private void OnTriggerEnter2D(Collider2D collision)
    {
        unit = collision.gameObject.GetComponent<Unit>();
        this.gameObject.GetComponentInParent<testtower>().AddEnemy(unit);
         
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        unit= collision.gameObject.GetComponent<Unit>();
        this.gameObject.GetComponentInParent<testtower>().RemoveEnemy(unit);
        
    }
}
