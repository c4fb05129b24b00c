/*
 * A map tile that starts neither walkable nor shootable; the player's movement probe stops at
 * tiles whose Walkable flag is false.
 */
using CrackGine.Bases;

public class Tile : AnimatedGameObject
{
    private bool walkable;
    private bool shootable;

    public Tile( string path ) : base( path, "", 0.3f )
    {
        Shootable       = false;
        Walkable        = false;
    }

    public bool Walkable
    {
        get { return walkable; }
        set { walkable    = value; }
    }

    public bool Shootable
    {
        get { return shootable; }
        set { shootable    = value; }
    }
}
