using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

/// <summary>
/// Grid A* over a level. Only tiles walkable on the given layer get a node; every other cell stays
/// null and is skipped everywhere.
/// </summary>
public class Pathfinder
{
    // Our array of search nodes for the level.
    public SearchNode[,] NodeArray;

    // Primitives for the width, height and amount of layers.
    private int width;
    private int height;
    private int layers;

    private string safeLayer;

    private TileLevel level;

    // List that holds searchNodes which should be checked.
    private List<SearchNode> openList = new List<SearchNode>();

    // List that holds searchNodes which have been checked.
    private List<SearchNode> closedList = new List<SearchNode>();

    /// <summary>
    /// The level and layer are read once here, so later changes to the level are not seen by this
    /// pathfinder.
    /// </summary>
    public Pathfinder(TileLevel lvl, string layer)
    {
        level = lvl;
        width = level.Width;
        height = level.Height;
        layers = level.LayerAmount;
        safeLayer = layer;

        // First initialize all the nodes.
        InitNodes();

        // After that, we initialize the neighbours.
        // We HAVE to do this after the InitNodes() of the
        // entire array has been done!
        InitNeighbours();
    }

    // Here we initialize all the nodes.

    private void InitNodes()
    {
        // Initialize the array.
        NodeArray = new SearchNode[width, height];

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                // Create a new node. From now on, I am going to refer to searchNodes as simply nodes.
                if (level.PositionWalkable(new Point(x, y), safeLayer))
                {
                    // Neighbours are filled in later, once every node exists, because a node can
                    // only link to nodes already in the array.
                    SearchNode node = new SearchNode();

                    // Set the position on the grid.
                    node.Position = new Point(x, y);

                    // Assume it's walkable unless proven otherwise.
                    node.Walkable = true;

                    // Initialize the neighbour list.
                    node.Neighbors = new SearchNode[4];

                    // Insert it in the NodeArray.
                    NodeArray[x, y] = node;
                }
            }
        }
    }

    // When the NodeArray is fully initialized, insert the neighbours
    // into each node.
    private void InitNeighbours()
    {
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                // Cells with no node are holes in the grid and get no neighbours.
                if (NodeArray[x, y] == null) continue;

                SearchNode node = NodeArray[x, y];

                // Sequentially adding the bottom, top, left and right neighbour.
                Point[] searchPoints = new Point[4]
                    {
                        new Point(x, y - 1),
                        new Point(x, y + 1),
                        new Point(x - 1, y),
                        new Point(x + 1, y) 
                    };

                // The index i keeps the slot order of searchPoints, so Neighbors[0..3] are always
                // y-1, y+1, x-1, x+1; a missing neighbour leaves that slot null.
                for (int i = 0; i < searchPoints.Length; i++)
                {
                    Point p = searchPoints[i];

                    // We can't assign a neighbour when the given point is not in bounds.
                    if (p.X < 0 || p.X >= width || p.Y < 0 || p.Y >= height) continue;

                    // Create a reference to the node at the given point.
                    SearchNode neighbour = NodeArray[p.X, p.Y];

                    // If the reference is valid and the node can be walked on,
                    // add the neighbour.
                    if (neighbour != null && neighbour.Walkable)
                        node.Neighbors[i] = neighbour;
                }
            }
        }
    }

    // This shouldn't give any problems.
    private void ResetNodes()
    {
        // Both lists and all per-node flags and distances are cleared before every search, so
        // results from the last path never leak into the next.
        openList.Clear();
        closedList.Clear();

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                SearchNode node = NodeArray[x, y];

                if (node == null) continue;

                node.InClosedList = false;
                node.InOpenList = false;
                // MaxValue means "not reached yet", so any real distance counts as shorter.
                node.DistanceToEnd = float.MaxValue;
                node.DistanceTraveled = float.MaxValue;
            }
        }
    }

    // Finding the final path is fairly straightforward.
    private List<Vector2> FindFinalPath(SearchNode startNode, SearchNode endNode)
    {
        // First things first, we need to add our endNode to the closedList so we can get
        // our finished path.
        closedList.Add(endNode);
        // The walk follows Parent links from the end back to the start; the start node itself is
        // never added, so the path begins at the first step.
        SearchNode parentTile = endNode.Parent;

        // Loop from the end node backwards to start node (Adding each nodes
        // parents as you loop).
        while (parentTile != startNode)
        {
            // The closed list is reused to collect the path nodes, in end-to-start order.
            closedList.Add(parentTile);
            parentTile = parentTile.Parent;
        }

        // So, after we have our closed list (nodes to travel, basically), well
        // put it into a list of vectors to make this friendly for
        // any game to use.
        List<Vector2> finalPath = new List<Vector2>();

        // Reverse-for makes us start from the end, which is actually the start of
        // the wanted path.
        for (int i = closedList.Count - 1; i >= 0; i--)
        {
            // Grid cells are turned into pixels with 16 pixels per tile, e.g. cell (3, 5) becomes
            // (48, 80).
            finalPath.Add(new Vector2(closedList[i].Position.X*16,
                                        closedList[i].Position.Y*16));
        }
        return finalPath;
    }

    // This method finds the node with the shortest DistanceToEnd in the open list.
    // Note that it does not delete this item from the open list, since we set the
    // node to be removed another place when it has been handled.
    private SearchNode FindClosestNode()
    {
        // Linear scan over the open list; openList is never empty here because FindPath only calls
        // this while Count > 0.
        SearchNode closest = openList[0];
        float distance = float.MaxValue;

        for (int i = 0; i < openList.Count; i++)
        {
            if (openList[i].DistanceToEnd < distance)
            {
                closest = openList[i];
                distance = closest.DistanceToEnd;
            }
        }
        return closest;
    }

    /// <summary>
    /// Returns pixel positions from the step after start up to end, or an empty list for the same
    /// point, a missing node or no route. Both points must lie inside the grid, since they index
    /// NodeArray with no bounds check.
    /// </summary>
    public List<Vector2> FindPath(Point startPoint, Point endPoint)
    {
        // If we didn't move, return an empty list.
        if (startPoint == endPoint) return new List<Vector2>();

        // Reset the nodes and both lists.
        ResetNodes();

        // Get start and end node.
        SearchNode startNode = NodeArray[startPoint.X, startPoint.Y];
        // A start or end cell that was not walkable on the safe layer has no node, which ends the
        // search at once.
        SearchNode endNode = NodeArray[endPoint.X, endPoint.Y];

        // If either node is not found, return an empty list.
        if (startNode == null || endNode == null) return new List<Vector2>();

        // Initialize the start node a bit.
        startNode.DistanceToEnd = Heuristic(startPoint, endPoint);
        // The start costs nothing to reach, and marking it open keeps it from being added twice by
        // a neighbour.
        startNode.DistanceTraveled = 0;
        startNode.InOpenList = true;

        // Add our first node.
        openList.Add(startNode);

        // Loop 'till the open list is empty.
        while (openList.Count > 0)
        {
            // Get the current node in question.
            SearchNode currentNode = FindClosestNode();

            // If no node is returned, break.
            if (currentNode == null) break;

            // If the currentNode is the destination (endNode), we need to find the final
            // path from beginning to the end, which is shortest (the closedList).
            if (currentNode == endNode)
                return FindFinalPath(startNode, endNode);

            // Check all 4 neighbours.
            for (int i = 0; i < currentNode.Neighbors.Length; i++)
            {
                SearchNode neighbor = currentNode.Neighbors[i];

                // If there is no neighbour, continue.
                if (neighbor == null || !neighbor.Walkable) continue;

                // Distance is 1 from current node to neighbours, so start out with
                // current node & add 1.
                float distanceTraveled = currentNode.DistanceTraveled + 1;

                // Get a general guess for the Heuristic of this node.
                float heuristicGuess = Heuristic(neighbor.Position, endPoint);

                // If the neighbour is not yet known to the search (it's in neither lists)
                // we directly calculate the distance and put it in the open list.
                if (!neighbor.InOpenList && !neighbor.InClosedList)
                {
                    // For a new node, DistanceToEnd holds traveled plus heuristic, and that sum is
                    // what FindClosestNode sorts on.
                    neighbor.DistanceTraveled = distanceTraveled;
                    neighbor.DistanceToEnd = distanceTraveled + heuristicGuess;
                    neighbor.Parent = currentNode;
                    neighbor.InOpenList = true;
                    openList.Add(neighbor);
                }
                // If the neighbour IS known, we shortly check if it's quicker to go there
                // from this node than before.
                else
                {
                    // The neighbour is known to the search: it's in the open or the closed list.
                    if (neighbor.InOpenList || neighbor.InClosedList)
                    {
                        // FOUND SHORTER ROUTE!
                        if (neighbor.DistanceTraveled > distanceTraveled)
                        {
                            // set the neighbour to a new distance meaning he will be
                            // re-processed.
                            neighbor.DistanceTraveled = distanceTraveled;
                            // A shorter route lowers the stored cost so the node is picked sooner
                            // from the open list.
                            neighbor.DistanceToEnd = distanceTraveled + heuristicGuess;
                            neighbor.Parent = neighbor;
                        }
                    }
                }
            }
            // After we have handled all the nodes neighbours, we either, remove it from
            // the open list, or not. It will always be added to the closed list.
            // We first remove it from the open list, then we put it into the closed list.
            openList.Remove(currentNode);
            // Setting the flag after removal keeps each node marked as handled, so it is not added
            // back as a new node.
            currentNode.InClosedList = true;
        }

        // If the search fails, return an empty list, OR, Zero-vector.
        return new List<Vector2>();
    }

    // This method determines how we 'guess' the solution.
    private float Heuristic(Point point1, Point point2)
    {
        // It's a 2D search, which means that we don't need to have any
        // third dimension checks for the heuristics. The Manhattan distance is
        // calculated, but the guess is set to zero afterwards.
        float guess = (Math.Abs(point1.X - point2.X) +
                    Math.Abs(point1.Y - point2.Y));
        // The guess is forced to 0, so DistanceToEnd equals the distance traveled and the search
        // expands in plain breadth order by cost.
        guess = 0;
        return guess;
    }
}
