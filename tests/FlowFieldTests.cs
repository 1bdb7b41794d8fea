using System;
using UnityEngine;
using Xunit;

public class FlowFieldTests
{
    [Fact]
    public void EveryCellPointsOneStepCloserToTheDestination()
    {
        Host.Reset();
        var field = new FlowField(0.5f, new Vector2Int(6, 5), new Vector3(-3, -2, 0));
        field.CreateGrid();
        field.CreateCostField();
        field.CreateIntegrationField(field.GetCellFromWorldPos(new Vector3(1.2f, 0.7f, 0)));
        field.CreateFlowField();

        Vector2Int goal = field.destination.gridIndex;
        Assert.Equal(new Vector2Int(4, 2), goal);
        foreach (FlowFieldCell cell in field.grid)
        {
            int before = Math.Max(Math.Abs(cell.gridIndex.x - goal.x), Math.Abs(cell.gridIndex.y - goal.y));
            Vector2Int next = cell.gridIndex + cell.bestDirection;
            int after = Math.Max(Math.Abs(next.x - goal.x), Math.Abs(next.y - goal.y));
            Assert.Equal(Math.Max(before - 1, 0), after);
        }
    }
}
