/*
 * Holds one pathfinding grid node as public fields: its tile position, walkability, neighbours,
 * parent link, open and closed list flags, and heuristic distances, with no logic of its own.
 */
using Microsoft.Xna.Framework;

namespace CrackTest
{
    public class SearchNode
    {
        // Zelf gedefineerd
        public Point Position;
        public bool Walkable;
        public SearchNode[] Neighbors;

        // Gebruikt voor pathfinding
        public SearchNode Parent;
        public bool InOpenList;
        public bool InClosedList;

        // Used for heuristic
        public float DistanceToEnd;
        public float DistanceTraveled;
    }
}
