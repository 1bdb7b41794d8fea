/*
 * Child trigger of an IceTower: the Unit of each collider entering it is passed to the parent's
 * SlowEnemy, and that of a leaving one to ResetEnemySpeed.
 */
using UnityEngine;

public class IceTowerCircle : MonoBehaviour
{
    public CircleCollider2D IceHitbox;
    private Unit unit; 
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        unit = collision.gameObject.GetComponent<Unit>();
        this.gameObject.GetComponentInParent<IceTower>().SlowEnemy(unit);
        
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        unit = collision.gameObject.GetComponent<Unit>();
        this.gameObject.GetComponentInParent<IceTower>().ResetEnemySpeed(unit);
    }
}
