/*
 * Debug view of the flow field that FlowFieldManager hands over after each build. In the editor,
 * OnDrawGizmos draws what displayType names: every cell's bestDirection as a ray, the destination
 * cell as a cube, or each cell's cost or bestCost as a label.
 */
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class FlowFieldDebug : MonoBehaviour
{
    public FlowFieldDisplayType displayType;

    private FlowField flowField;

    public void SetFlowField(FlowField newFlowField)
    {
        flowField = newFlowField;
    }

    private void OnDrawGizmos()
    {
        if (flowField == null || displayType == FlowFieldDisplayType.None)
        {
            return;
        }
        foreach (FlowFieldCell cell in flowField.grid)
        {
            switch (displayType)
            {
                case FlowFieldDisplayType.AllIcons:
                    Vector2Int step = cell.bestDirection;
                    Gizmos.DrawRay(cell.worldPos, new Vector3(step.x, step.y, 0) * flowField.cellRadius);
                    break;
                case FlowFieldDisplayType.DestinationIcon:
                    if (flowField.isDestinationCell(cell))
                    {
                        Gizmos.DrawCube(cell.worldPos, Vector3.one * flowField.cellRadius * 2);
                    }
                    break;
#if UNITY_EDITOR
                case FlowFieldDisplayType.CostField:
                    Handles.Label(cell.worldPos, cell.cost.ToString());
                    break;
                case FlowFieldDisplayType.IntegrationField:
                    Handles.Label(cell.worldPos, cell.bestCost.ToString());
                    break;
#endif
            }
        }
    }
}
