/*
 * One step on the flow-field grid: None, or one of the eight neighbour steps. FlowField walks
 * CardinalDirections to spread costs and AllDirections to pick each cell's bestDirection, and
 * turns an index difference back into a direction with GetDirectionFromV2I.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlowFieldDirection
{
    public readonly Vector2Int Vector;

    private FlowFieldDirection(int x, int y)
    {
        Vector = new Vector2Int(x, y);
    }

    public static implicit operator Vector2Int(FlowFieldDirection direction)
    {
        return direction.Vector;
    }

    public static readonly FlowFieldDirection None = new FlowFieldDirection(0, 0);
    public static readonly FlowFieldDirection North = new FlowFieldDirection(0, 1);
    public static readonly FlowFieldDirection South = new FlowFieldDirection(0, -1);
    public static readonly FlowFieldDirection East = new FlowFieldDirection(1, 0);
    public static readonly FlowFieldDirection West = new FlowFieldDirection(-1, 0);
    public static readonly FlowFieldDirection NorthEast = new FlowFieldDirection(1, 1);
    public static readonly FlowFieldDirection NorthWest = new FlowFieldDirection(-1, 1);
    public static readonly FlowFieldDirection SouthEast = new FlowFieldDirection(1, -1);
    public static readonly FlowFieldDirection SouthWest = new FlowFieldDirection(-1, -1);

    public static readonly List<FlowFieldDirection> CardinalDirections = new List<FlowFieldDirection>
    {
        North, East, South, West
    };

    public static readonly List<FlowFieldDirection> AllDirections = new List<FlowFieldDirection>
    {
        North, NorthEast, East, SouthEast, South, SouthWest, West, NorthWest
    };

    //the direction whose step is the given vector, or None if no neighbour step fits
    public static FlowFieldDirection GetDirectionFromV2I(Vector2Int vector)
    {
        foreach (FlowFieldDirection direction in AllDirections)
        {
            if (direction.Vector == vector)
            {
                return direction;
            }
        }
        return None;
    }
}
