/*
 * Keeps one TileLevel per file name so that loading a level again returns the same cached
 * instance, and forwards Update and Draw to whichever level was loaded last. LoadLevel also
 * rebuilds the minimap, so Update and Draw need a LoadLevel call first to set curLevel.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

public class LevelManager : IGameLoopObject
{
    #region fields

    Dictionary<string, TileLevel> levelDictionary;
    TileLevel curLevel;
    public string curLevelPath;

    #endregion

    #region properties

    public TileLevel CurrentLevel
    {
        get { return curLevel; }
    }

    #endregion

    #region constructor

    public LevelManager()
    {
        levelDictionary = new Dictionary<string, TileLevel>();
    }

    #endregion

    public void Update(GameTime gameTime)
    {
        curLevel.Update(gameTime);
    }

    public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
    {
        curLevel.Draw(spriteBatch,gameTime);
    }

    public void Reset()
    {

    }

    public void LoadLevel(string filename)
    {
        if(!levelDictionary.ContainsKey(filename))
            levelDictionary.Add(filename,new TileLevel(filename));

        // The path is stored so that callers can reload the current level by name.
        curLevel = levelDictionary[filename];
        curLevelPath = filename;

        PlayingState.minimap.CreateMap(curLevel);
    }

    public void ReloadLevel(string filename)
    {
        // Dropping the cached entry makes LoadLevel build a new TileLevel from the file.
        levelDictionary.Remove(filename);
        LoadLevel(filename);
    }

    public void Clear()
    {
        // Empties the cache only, so CurrentLevel still points at the last loaded level.
        levelDictionary.Clear();
    }
}
