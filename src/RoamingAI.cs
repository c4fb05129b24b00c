using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// An AI moving to random locations
/// </summary>
public class RoamingAI : AnimatedGameObject
{
    /// <summary>
    /// The path the game object walks
    /// </summary>
    protected List<Vector2> path;
    /// <summary>
    /// On what position of the path we are now
    /// </summary>
    protected int curPos;
    /// <summary>
    /// The speed to walk
    /// </summary>
    protected float speed;
    /// <summary>
    /// Something that can calculate paths for us
    /// </summary>
    protected Pathfinder myPathfinder;

    /// <summary>
    /// Creates a RoamingAI
    /// </summary>
    /// <param name="filePath">The filepath to the spritesheet of the AI</param>
    /// <param name="id">The ID of the AI</param>
    /// <param name="layer">The layer of the AI</param>
    public RoamingAI(string filePath, string id = "", float layer = 0)
        : base(filePath, id, layer)
    {
        // Walking speed in pixels per update; StartPath and UpdatePosition scale the normalized
        // direction by it, so it must be set before the first StartPath.
        speed = 1;
    }

    /// <summary>
    /// Starts walking to a different position
    /// </summary>
    /// <param name="fromCurPosition">Should the path start from the curposition or a new position</param>
    public void StartPath(bool fromCurPosition)
    {
        // Restarting from index 0 keeps path[curPos + 1] valid, since the loop below only accepts
        // paths of two or more nodes.
        curPos = 0;
        if (!fromCurPosition)
            path = myPathfinder.FindPath(RandomPosition(), RandomPosition());
        else
            path = myPathfinder.FindPath(new Point((int)position.X / 16, (int)position.Y / 16), RandomPosition());
        // A path of zero or one node has no next node to steer towards, so keep asking until there
        // are at least two.
        while (path.Count <= 1)
            if (!fromCurPosition)
                path = myPathfinder.FindPath(RandomPosition(), RandomPosition());
            else
            {
                // When the current tile has no node the path cannot begin here, so a fully random
                // path is tried instead.
                if (myPathfinder.NodeArray[(int)position.X / 16, (int)position.Y / 16] != null)
                    path = myPathfinder.FindPath(new Point((int)position.X / 16, (int)position.Y / 16), RandomPosition());
                else
                    path = myPathfinder.FindPath(RandomPosition(), RandomPosition());
            }

        // Only a path started elsewhere teleports the object; otherwise it keeps its position and
        // heads for node 1.
        if (!fromCurPosition)
            position = path[curPos];
        // Direction to the next node, normalized and scaled, so a node 30 pixels away at speed 1
        // gives a velocity of length 1.
        velocity = path[curPos + 1] - position;
        velocity.Normalize();
        velocity *= speed;
    }

    /// <summary>
    /// Updates the node we're on and updates the velocity direction
    /// </summary>
    public virtual void UpdatePosition()
    {
        // Within 2 pixels counts as arrived; with a speed above about 4 the object could overshoot
        // and never come this close.
        if ((path[curPos + 1] - position).Length() < 2)
        {
            // Needs a node after the next one before advancing, so path[curPos + 1] never runs
            // past the end.
            if (curPos + 2 < path.Count)
            {
                curPos++;
                velocity = path[curPos + 1] - position;
                velocity.Normalize();
                velocity *= speed;
            }
            else
                StartPath(true);
        }
    }

    /// <summary>
    /// Returns a random position
    /// </summary>
    private Point RandomPosition()
    {
        // Random.Next excludes its upper bound, so the last column and row are never chosen.
        Point randPos = new Point(BaseGame.Random.Next(PlayingState.LevelManager.CurrentLevel.Width - 1), 
            BaseGame.Random.Next(PlayingState.LevelManager.CurrentLevel.Height - 1));
        // Keeps drawing until the tile has a node; a level with no nodes makes this loop forever.
        while (myPathfinder.NodeArray[randPos.X, randPos.Y] == null)
            randPos = new Point(BaseGame.Random.Next(PlayingState.LevelManager.CurrentLevel.Width - 1),
            BaseGame.Random.Next(PlayingState.LevelManager.CurrentLevel.Height - 1));
        return randPos;
    }
}
