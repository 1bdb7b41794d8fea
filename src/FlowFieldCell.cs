/*
 * One grid square of the flow field. It holds its world centre and index, a byte step cost
 * starting at 1, and a ushort best total cost starting at ushort.MaxValue for "unreached". It also
 * holds its chosen direction and the transform of whatever occupies it, which decides CanBuild.
 */
using UnityEngine;
public class FlowFieldCell
{
    //Here, we can store info to be contained within each cell that is alotted for each row and column
    public Vector3 worldPos;    //Center of square as vector
    public Vector2Int gridIndex;    //defines where grid is 
    public byte cost;   //number of steps to end goal
    public ushort bestCost; //Contains the best cost to the end goal
    public FlowFieldDirection bestDirection;    //direction where there is the least amount of cost to be at
    public Transform transform; //object occupying the cell
    //The constructor, initializes cell values
    public FlowFieldCell(Vector3 pos, Vector2Int index)
    {
        worldPos = pos;
        gridIndex = index;
        cost = 1;   //the most walkable area; end goal is 0, and wall is 255
        bestCost = ushort.MaxValue; //lets others know that the cost to the end goal is null at first
        bestDirection = FlowFieldDirection.None; //no direction to affect just yet, to be calculated
        transform = null;   //nothing here at first
    }

    public void SetTransform(Transform transform)
    {
        this.transform = transform;
    }

    public void ClearTransform()
    {
        this.transform = null;
    }

    public bool CanBuild()
    {
        return transform == null;
    }
    public void IncreaseCost(int amount)
    {
        if(cost == 255)
        {
            return;
        }
        // The sum is computed as an int, so byte wrap-around can't happen: cost 200 plus 126 gives
        // 326, which is capped at 255 instead of wrapping to 70.
        if(cost + amount >= 255)
        {
            cost = 255;
        }
        else    //no overflow, we can add to cost value
        {
            cost += (byte)amount;
        }
    }

}
