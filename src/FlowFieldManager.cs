/*
 * Builds a grid flow field that points toward the object tagged Heart, and gives units the
 * direction stored in whichever cell they stand on. Start builds it once and UpdateFlowField
 * repeats the same order of steps: grid, cost field, integration field seeded from the heart's
 * cell, then flow field, which is finally handed to the debug view. Units read it every physics
 * step through GetPlayerDirection.
 */
using UnityEngine;

public class FlowFieldManager : MonoBehaviour
{
    public static FlowFieldManager Manager { get; private set; }

    public FlowField map { get; private set; }

    public FlowFieldDebug gridDebug;

    public Vector2Int gridSize;
    public float cellRadius = 0.5f;

    private void Awake(){
        // A second instance destroys only this component, not its GameObject, and the first stays
        // as Manager.
        if(Manager != null && Manager != this){
            Destroy(this);
            return;
        }
        Manager = this;
    }
    void Start()
    {
        Vector3 heartPos = GameObject.FindGameObjectWithTag("Heart").GetComponent<Transform>().position;
        map = new FlowField(cellRadius,gridSize,this.transform.position);
        map.CreateGrid();
        map.CreateCostField();
        map.CreateIntegrationField(map.GetCellFromWorldPos(heartPos));
        map.CreateFlowField();
        gridDebug.SetFlowField(map);
    }

    public void UpdateFlowField(){
        Transform t = GameObject.FindGameObjectWithTag("Heart").GetComponent<Transform>();
        map.CreateGrid();
        map.CreateCostField();
        map.CreateIntegrationField(map.GetCellFromWorldPos(t.position));
        map.CreateFlowField();
        gridDebug.SetFlowField(map);
        // After the rebuild, the heart's transform is assigned to its cell again, as
        // PlayerStats.LateStart does on the first wave.
        map.GetCellFromWorldPos(t.position).SetTransform(t);
    }

    public Vector2 GetPlayerDirection(Transform callersPos){
        //Get Desination for heart grid
        FlowFieldCell cell = map.GetCellFromWorldPos(callersPos.position);
        return new Vector2(cell.bestDirection.Vector.x,cell.bestDirection.Vector.y);
    }
}
