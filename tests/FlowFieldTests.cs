/*
 * Checks the flow field on its own: a grid is built, costs come from box colliders on layers,
 * integration spreads from one destination cell, and every cell gets a direction. Build runs those
 * four steps in the order each one depends on, and Box places the colliders that the cost step
 * reads.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FlowFieldTests
{
    static FlowField Build(int width, int height, Vector2Int destination)
    {
        Host.Layers[Example.BuildingsLayer] = "Buildings";
        Host.Layers[Example.CollidableLayer] = "Collidable";
        var field = new FlowField(0.5f, new Vector2Int(width, height), Vector3.zero);
        field.CreateGrid();
        field.CreateCostField();
        field.CreateIntegrationField(field.grid[destination.x, destination.y]);
        field.CreateFlowField();
        return field;
    }

    static void Box(int layer, float x, float y)
    {
        var box = new GameObject("box") { layer = layer };
        box.transform.position = new Vector3(x, y, 0);
        box.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
    }

    [Fact]
    public void EveryCellPointsOneStepCloserToTheDestination()
    {
        Host.Reset();
        var field = new FlowField(0.5f, new Vector2Int(6, 5), new Vector3(-3, -2, 0));
        field.CreateGrid();
        field.CreateCostField();
        // The goal (4, 2) fits one-unit cells counted from the origin (-3, -2): 1.2 + 3 = 4.2
        // gives column 4, and 0.7 + 2 = 2.7 gives row 2.
        field.CreateIntegrationField(field.GetCellFromWorldPos(new Vector3(1.2f, 0.7f, 0)));
        field.CreateFlowField();

        Vector2Int goal = field.destination.gridIndex;
        Assert.Equal(new Vector2Int(4, 2), goal);
        foreach (FlowFieldCell cell in field.grid)
        {
            // This is Chebyshev distance, since a diagonal step counts as one; each cell's
            // direction must cut it by exactly one, and the goal must stay at zero.
            int before = Math.Max(Math.Abs(cell.gridIndex.x - goal.x), Math.Abs(cell.gridIndex.y - goal.y));
            Vector2Int next = cell.gridIndex + cell.bestDirection;
            int after = Math.Max(Math.Abs(next.x - goal.x), Math.Abs(next.y - goal.y));
            Assert.Equal(Math.Max(before - 1, 0), after);
        }
    }

    [Fact]
    public void CostsComeFromBuildingsAndCollidables()
    {
        Host.Reset();
        Box(7, 0.5f, 0.5f);
        Box(7, 1.5f, 0.5f);
        Box(7, 1.5f, 0.5f);
        Box(8, 2.5f, 0.5f);
        Box(8, 2.5f, 0.5f);
        Box(0, 3.5f, 0.5f);
        // Cells 0 to 3 get one layer-7 box, two layer-7 boxes, two layer-8 boxes and one layer-0
        // box; cell 4 is the goal.
        FlowField field = Build(5, 1, new Vector2Int(4, 0));

        // The costs 127 and 253 differ by 126 for the extra layer-7 box, the layer-0 box leaves
        // cell 3 at 1, and the goal reads 0.
        Assert.Equal(new byte[] { 127, 253, 6, 1, 0 }, new[] { 0, 1, 2, 3, 4 }.Select(i => field.grid[i, 0].cost));
        Assert.False(field.grid[0, 0].CanBuild());
        Assert.True(field.grid[2, 0].CanBuild());
        Assert.True(field.isDestinationCell(field.grid[4, 0]));

        var cell = new FlowFieldCell(Vector3.zero, new Vector2Int(0, 0)) { cost = 200 };
        // IncreaseCost saturates: 200 + 126 would be 326, so the cost stops at 255 and a further
        // increase leaves it there.
        cell.IncreaseCost(126);
        Assert.Equal(255, cell.cost);
        cell.IncreaseCost(1);
        Assert.Equal(255, cell.cost);
    }

    [Fact]
    public void CostsSpreadAroundAnExpensiveCellAndFlowToTheCheapestNeighbour()
    {
        Host.Reset();
        Box(7, 1.5f, 1.5f);
        FlowField field = Build(3, 3, new Vector2Int(0, 1));

        Assert.Equal(127, field.grid[1, 1].bestCost);
        Assert.Equal(4, field.grid[2, 1].bestCost);
        // Cell (2, 1) steers SouthWest, past the costly centre rather than west through it; the
        // goal itself has no direction.
        Assert.Same(FlowFieldDirection.SouthWest, field.grid[2, 1].bestDirection);
        Assert.Same(FlowFieldDirection.None, field.grid[0, 1].bestDirection);
    }

    [Fact]
    public void WorldPositionsClampToTheGridAndStepsMapToDirections()
    {
        Host.Reset();
        FlowField field = Build(10, 10, new Vector2Int(0, 0));
        // Points off the grid clamp: y 12 on ten rows gives row 9, and negative coordinates give
        // (0, 0).
        Assert.Equal(new Vector2Int(3, 9), field.GetCellFromWorldPos(new Vector3(3.7f, 12, 0)).gridIndex);
        Assert.Equal(new Vector2Int(0, 0), field.GetCellFromWorldPos(new Vector3(-5, -5, 0)).gridIndex);

        Assert.Same(FlowFieldDirection.SouthEast, FlowFieldDirection.GetDirectionFromV2I(new Vector2Int(1, -1)));
        // Only unit steps name a direction, so (2, 0) gives None.
        Assert.Same(FlowFieldDirection.None, FlowFieldDirection.GetDirectionFromV2I(new Vector2Int(2, 0)));
        Assert.Equal(4, FlowFieldDirection.CardinalDirections.Count);
        Assert.Equal(8, FlowFieldDirection.AllDirections.Select(d => d.Vector).Distinct().Count());
    }
}
