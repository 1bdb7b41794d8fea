/*
 * Grid pathfinding for enemies, built in stages that run in order. CreateGrid lays out cells from
 * the origin, and CreateCostField raises each cell's step cost from physics overlaps.
 * CreateIntegrationField spreads the cheapest total cost outward from a destination cell, and
 * CreateFlowField points every cell toward its cheapest neighbour. GetCellFromWorldPos maps a
 * position onto the grid so callers can read that cell's bestDirection.
 */
using System.Collections.Generic;
using UnityEngine;


public class FlowField
{
    //The size of the bounding area
    public Vector2Int gridSize { get; private set; }
    //The radius of a single cell
    public float cellRadius { get; private set; }
    //The diameter of a single cell
    private float cellDiameter;
    //This grid of cells, will be initialized as the gridSize, contains cells to house the different values
    public FlowFieldCell[,] grid { get; private set; }
    //the goal/destination cell
    public FlowFieldCell destination;
    // the origin from which the world the flowField covers is defined.

    private Vector3 origin;

    //The constructor, creates the flow field with early essential elements such as cell dimensions and size of grid
    public FlowField(float radius, Vector2Int size, Vector3 startPoint)
    {
        this.cellRadius = radius;
        this.cellDiameter = radius * 2; //for calculations
        this.gridSize = size;
        origin = startPoint;
    }

    public void CreateGrid()
    {
        grid = new FlowFieldCell[gridSize.x, gridSize.y];   //first, the grid (multidimensional array) is given size

        // Cell (i, j) is centred at origin + (i·d + r, j·d + r), where d is the diameter: radius
        // 0.5 with origin (-5, -5) puts cell (0, 0) at (-4.5, -4.5) and cell (1, 0) at (-3.5,
        // -4.5).
        for (int i =  0; i < gridSize.x; i ++)          //the x index
        {
            for (int j = 0; j < gridSize.y; j ++)       //the y index
            {
                //define the cells world position
                Vector3 worldPos = new Vector3(cellDiameter*i + cellRadius + origin.x, cellDiameter*j + cellRadius + origin.y, 0);
                //instantiate its corresponding cell
                grid[i, j] = new FlowFieldCell(worldPos, new Vector2Int(i,j));
            }
        }
    }

    /// <summary>
    /// Needs CreateGrid first. Costs are only ever added to, so running this again on the same grid
    /// raises every blocked cell further.
    /// </summary>
    public void CreateCostField() 
    {
        //Create both walkable and unwalkable spaces based on collisions with free locations
        //and collisions with solid objects (enemies not currently in 2d collider bounds, buildings, and trees/furniture);
        //In the order of those three items, cost will increase for them
        Vector2 boxSize = Vector2.one * cellRadius;     //the collider of a single cell
        //which layers to ignore, defined in Unity Project Settings; along with 'Collidable' layer, Buildings is defined and created to 
        //get static colliders for FlowFieldCells
        int layermask = LayerMask.GetMask("Collidable", "Buildings");    //get byte locations of both layers
        foreach (FlowFieldCell cell in grid)
        {
            // The box is cellRadius wide, half a cell's width, and centred on the cell centre, so
            // a collider counts for a cell only if it reaches its middle.
            Collider2D[] overlaps = Physics2D.OverlapBoxAll(cell.worldPos, boxSize, 0f, layermask);   //all colliders overlapping with cell
            bool tree = false;  //lets others know not to overwrite tree values with path values
            foreach (Collider2D col in overlaps)
            {
                if (col.gameObject.layer == 7) //IgnoreList Layer in Unity Project Settings;   //if cost value is max, the cell is a wall
                {
                    // Each overlapping layer-7 collider adds 126 to the starting 1 and marks the
                    // cell unbuildable by recording its transform: one gives 127, two give 253,
                    // and a third caps at 255.
                    cell.IncreaseCost(126);
                    cell.SetTransform(col.transform);
                    continue;
                }
                else if((!tree) && col.gameObject.layer == 8) //Collidable Layer in Unity Project Settings;   //if cost value is max, the cell is a wall
                {
                    // Layer 8 adds 5 at most once per cell (1 becomes 6), however many such
                    // colliders overlap.
                    cell.IncreaseCost(5);
                    tree = true;
                }
            }

        }
    }

     /// <summary>
     /// Needs CreateCostField first and fresh bestCost values (ushort.MaxValue), since a cell is
     /// updated only when a new total is lower. Setting the destination's cost to 0 also makes
     /// isDestinationCell true for it.
     /// </summary>
     public void CreateIntegrationField(FlowFieldCell dest) 
    { 
        //the destination of the character making its way through the grid
        destination = dest;
        //cost is 0 here
        destination.cost = 0;
        //bestCost is also 0 here
        destination.bestCost = 0;
        //First get a queue to contain cells and their neighbors and get the best costs for each
        Queue<FlowFieldCell> cellsToCheck = new Queue<FlowFieldCell>();
        //start by enqueueing destination
        cellsToCheck.Enqueue(destination); 

        //We want to make sure we calculate the best_cost of each cell
        while (cellsToCheck.Count > 0)
        {
            

            FlowFieldCell curCell = cellsToCheck.Dequeue(); //pop off the first element of queue
            // Only the four cardinal neighbours are used here, so diagonal steps don't shape best
            // costs.
            List<FlowFieldCell> curNeighbors = GetNeighborCells(curCell.gridIndex, FlowFieldDirection.CardinalDirections);   //get the cell's neighbors
            foreach (FlowFieldCell curNeighbor in curNeighbors)
            {
                // Cells at 255 are never queued, so they keep ushort.MaxValue and never pass costs
                // on.
                if (curNeighbor.cost == byte.MaxValue) { continue; }    //goes to ignore wall cells
                // A cell is re-queued whenever a cheaper route appears, so the loop ends only when
                // nothing improves. Example: from the destination at 0, a neighbour with cost 1
                // gets 1, and a cost-6 cell beside that gets 7 unless a cheaper path reaches it
                // later.
                if (curNeighbor.cost + curCell.bestCost < curNeighbor.bestCost) //sets the most optimal path from any cells to destination
                {
                    curNeighbor.bestCost = (ushort)(curNeighbor.cost + curCell.bestCost);   //sets cell to be the most optimal (and least value) path location
                    cellsToCheck.Enqueue(curNeighbor);  //queue this neighbor cell
                }
            }
        }
    }

    public void CreateFlowField() 
    {
        //This creates the flow field
        foreach (FlowFieldCell cell in grid)    //every cell
        {
            List<FlowFieldCell> neighbors = GetNeighborCells(cell.gridIndex, FlowFieldDirection.AllDirections);    //get its neighbors
            //set default best cost to that of the current cell and go from there
            int minDist = cell.bestCost;  
            // Only a strictly lower neighbour changes the direction. The destination, and any cell
            // without a cheaper neighbour, keeps its existing bestDirection (None on a fresh
            // grid). Among equal lowest neighbours, the first in AllDirections order wins.
            foreach (FlowFieldCell neighbor in neighbors)   //have to go through all neighbors to find where to move next
            {
                if (neighbor.bestCost < minDist)
                {
                    minDist = neighbor.bestCost;
                    // The index difference, such as (1, -1) for the neighbour one column right and
                    // one row down, is handed to FlowFieldDirection.GetDirectionFromV2I.
                    cell.bestDirection = FlowFieldDirection.GetDirectionFromV2I(neighbor.gridIndex - cell.gridIndex);   //get near neighbor
                }
            }

        }
    }

    private List<FlowFieldCell> GetNeighborCells(Vector2Int nodeIndex, List<FlowFieldDirection> directions)
    {
        List<FlowFieldCell> neighborCells = new List<FlowFieldCell>();

        foreach (FlowFieldDirection curDirection in directions) //goes through each type of direction, adding all cardinal or all directions
        {
            // Neighbours outside the grid come back null and are skipped, so a corner cell has 3
            // of 8 and an edge cell 5.
            FlowFieldCell neighbor = GetCellAtRelativePos(nodeIndex, curDirection); //runs through portion of each direction
            if (neighbor != null)
            {
                neighborCells.Add(neighbor);    //adds the neighbor
            }
        }

        return neighborCells;   //returns all neighboring cells
    }

    private FlowFieldCell GetCellAtRelativePos(Vector2Int originPos, Vector2Int relativePos)
    {
        //cell representing location of base cell
        Vector2Int finalPos = originPos + relativePos; //relative pos is like x+1, y-1

        //bounds check
        if((finalPos.x < 0) || (finalPos.x >= this.gridSize.x) || (finalPos.y < 0) || (finalPos.y >= this.gridSize.y))
        {
            return null;
        }
        //if not outside bounds, return the cell from the location
        return this.grid[finalPos.x, finalPos.y];
    }

    public FlowFieldCell GetCellFromWorldPos(Vector3 worldPos)
    {
        // Example: origin (0, 0), a 10×10 grid and diameter 1 turn (3.7, 12) into 0.37 and 1.2.
        // The second is clamped to 1, and index 10 is clamped to 9, giving cell (3, 9); positions
        // outside the grid map to the nearest edge cell.
        float xPercent = (worldPos.x - origin.x)/ (this.gridSize.x*cellDiameter);
        float yPercent = (worldPos.y - origin.y)/ (this.gridSize.y*cellDiameter);

        xPercent = Mathf.Clamp01(xPercent);
        yPercent =  Mathf.Clamp01(yPercent);

        int x = Mathf.Clamp(Mathf.FloorToInt(this.gridSize.x*xPercent), 0, this.gridSize.x - 1);
        int y = Mathf.Clamp(Mathf.FloorToInt(this.gridSize.y*yPercent), 0, this.gridSize.y - 1);

        return this.grid[x,y];
    }

    public bool isDestinationCell(FlowFieldCell cell)
    {
        // In these methods only CreateIntegrationField sets a cost to 0; cells start at 1 and
        // IncreaseCost only raises them.
        if(cell.cost == 0)
        {
            return true;
        }
        return false;
    }
}
