/*
 * Loads a Tiled TMX map through TiledSharp into a grid of Tile objects indexed by column, row and
 * layer. It also builds a world list of game objects from the "WorldObjects" object group:
 * triggers, collectibles, hittables, placed NPCs and path polylines. After that, the map
 * properties "carAmount" and "pedestrianAmount" spawn cars on randomly chosen paths and
 * pedestrians that use a Pathfinder built over the "Pedestrian" layer. Draw renders every grid
 * tile and then the world list, while Update runs the world list and the separately kept water
 * tiles. The lookup helpers turn pixel or grid positions into grid cells and assume 16-pixel
 * tiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using TiledSharp;

namespace CrackEngine
{
    public class TileLevel : IGameLoopObject
    {
        /// <summary>
        /// Assigned only when pedestrianAmount is greater than zero; otherwise it stays null.
        /// </summary>
        public Pathfinder pedestrianPathFinder;
        private TmxMap map;
        private TmxTileset curTileset;
        private GameObjectList levelWorld;
        private GameObjectList waterTiles;

        /// <summary>
        /// One list per "path" object, holding that object's points in absolute pixel coordinates;
        /// it is used only to give cars a random route.
        /// </summary>
        private List<List<Vector2>> pathList;
        private string levelName;

        /// <summary>
        /// Indexed as [column, row, layer index]. Cells whose gid is 0, and cells on invisible
        /// layers, stay null.
        /// </summary>
        private Tile[,,] tileGrid;

        public string LevelName
        {
            get { return levelName; }
        }

        public GameObjectList LevelWorld
        {
            get { return levelWorld; }
        }

        /// <summary>
        /// Size in pixels, for example 50 tiles of 16 pixels gives 800.
        /// </summary>
        public int TotalWidth
        {
            get { return map.TileWidth * this.map.Width; }
        }

        public int TotalHeight
        {
            get { return map.TileHeight * this.map.Height; }
        }

        public int Height
        {
            get { return this.map.Height; }
        }

        public int Width
        {
            get { return this.map.Width; }
        }

        public int LayerAmount
        {
            get { return this.map.Layers.Count; }
        }

        public Tile[,,] Grid
        {
            get { return this.tileGrid; }
        }

        public TileLevel(string fileName)
        {
            //Load the game world
            LoadMap(fileName);
        }

        public void LoadMap(string level)
        {
            // Each call replaces the world list, the water list, the path list and the grid, so a
            // second call discards the previous level's objects.
            levelWorld = new GameObjectList();

            GameObjectList cars = new GameObjectList("cars"); // Here you can find all the cars multiple levels. You can use it with big levels
            GameObjectList npcs = new GameObjectList("npcs"); // Here you can find all the npcs of the level
            GameObjectList collectibles = new GameObjectList("collectibles"); // All the collectables of the level
            GameObjectList specialTriggers = new GameObjectList("specialTriggers"); // All the triggers of the level

            waterTiles = new GameObjectList("waterTiles");

            pathList = new List<List<Vector2>>();

            // The level name is a path relative to the "Content/" folder.
            map = new TmxMap("Content/" + level); //Load the TMX file

            tileGrid = new Tile[map.Width, map.Height, map.Layers.Count]; //Make the size of the grid


            // The map must have a "name" property; without it the method throws before any tile is
            // loaded.
            if (map.Properties.ContainsKey("name"))
                levelName = map.Properties["name"];
            else
                throw new Exception("Missing the name property of the map");

            //Load each layer
            foreach (TmxLayer layer in map.Layers)
            {
                // Tiles on hidden layers are never created, so their grid cells stay null and the
                // lookups below treat them as missing.
                if (layer.Visible)
                {
                    //Loop all the tiles on the layer
                    foreach (TmxLayerTile tile in layer.Tiles)
                    {
                        //If tile gid is 0, dont render that tile
                        if (tile.Gid != 0)
                        {
                            //Get the correct tileset for this tile and save it
                            foreach (TmxTileset tileset in map.Tilesets)
                                if (tileset.FirstGid <= tile.Gid)
                                    curTileset = tileset;

                            // The loop above keeps the last tileset whose FirstGid is not above
                            // the gid, which assumes the tilesets are listed in ascending FirstGid
                            // order. For example, with tilesets starting at 1 and 65, gid 70 picks
                            // the second tileset and frame 70 - 65 = 5. curTileset is a field, so
                            // the choice carries over to the object loop below.
                            Tile sprite;
                            // A tileset with no per-tile entries is drawn from its image. Any
                            // tileset with per-tile data is drawn with the water sprite and also
                            // added to waterTiles, so it gets Update calls, which other grid tiles
                            // do not.
                            if (curTileset.Tiles.Count == 0)
                                sprite = new Tile(TiledPathToGamePath(curTileset.Image.Source));
                            else
                            {
                                sprite = new Tile("Sprites/Tiles/Water@30");
                                sprite.Shootable = true;
                                waterTiles.Add(sprite);
                            }

                            // Only tiles from the tileset named "Walkable" can be walked on. Water
                            // tiles from another tileset stay shootable but not walkable.
                            if (curTileset.Name == "Walkable")
                            {
                                sprite.Walkable = true;
                                sprite.Shootable = true;
                            }
                            else
                            {
                                sprite.Walkable = false;
                            }

                            //Set the frame
                            sprite.Sprite.SheetIndex = (tile.Gid - curTileset.FirstGid);

                            //Set the tile position with the layer
                            sprite.Position = new Vector2(tile.X * curTileset.TileWidth, tile.Y * curTileset.TileHeight);
                            // Each later map layer is drawn at a slightly smaller depth: layer 0
                            // gets 0.3 and layer 2 gets 0.2998.
                            sprite.Layer = 0.3f - map.Layers.IndexOf(layer) * 0.0001f;

                            //Put it in the tilegrid
                            tileGrid[tile.X, tile.Y, map.Layers.IndexOf(layer)] = sprite;
                        }
                    }
                }
            }

            //See if the Worldobjects layer exists
            if (map.ObjectGroups.Contains("WorldObjects"))
            {
                //Loop through every worldobject in the layer
                foreach (TmxObjectGroup.TmxObject obj in map.ObjectGroups["WorldObjects"].Objects)
                {
                    //Get the correct tileset back
                    if (obj.Tile != null)
                        foreach (TmxTileset tileset in map.Tilesets)
                            if (tileset.FirstGid <= obj.Tile.Gid)
                                curTileset = tileset;

                    //Load special objects

                    // Triggers
                    if (obj.Type == "dialogue" ||
                        obj.Type == "portal" ||
                        obj.Type == "trigger" ||
                        obj.Type == "image")
                    {
                        // This plain trigger holds the shared id, retrigger and locked settings,
                        // which the subtype branches below copy into their own trigger.
                        Rectangle rect = new Rectangle(obj.X, obj.Y, obj.Width, obj.Height);
                        Trigger trigger = new Trigger(rect, "");

                        if (obj.Properties.ContainsKey("id"))
                            trigger.ID = obj.Properties["id"];
                        else
                            trigger.ID = "";

                        // bool.Parse accepts only "true" or "false", in any letter case, and
                        // throws on any other value.
                        if (obj.Properties.ContainsKey("retrigger"))
                            trigger.CanBeRetriggered = bool.Parse(obj.Properties["retrigger"]);
                        else
                            trigger.CanBeRetriggered = false;

                        if (obj.Properties.ContainsKey("locked"))
                            trigger.Locked = bool.Parse(obj.Properties["locked"]);
                        else
                            trigger.Locked = false;

                        if (obj.Type == "dialogue")
                        {
                            // Dialogue objects must have a "file" property.
                            DialogueTrigger dTrigger = new DialogueTrigger(trigger.CollisionRectangle, obj.Properties["file"]);
                            dTrigger.Locked = trigger.Locked;
                            dTrigger.CanBeRetriggered = trigger.CanBeRetriggered;
                            dTrigger.ID = trigger.ID;
                            specialTriggers.Add(dTrigger);
                        }
                        else if (obj.Type == "portal")
                        {
                            // Portal objects need integer "teleportx" and "teleporty" properties
                            // and a "level" property.
                            Vector2 pos = new Vector2(int.Parse(obj.Properties["teleportx"]), int.Parse(obj.Properties["teleporty"]));
                            Portal pTrigger = new Portal(trigger.CollisionRectangle, obj.Properties["level"], pos);
                            pTrigger.Locked = trigger.Locked;
                            // A portal can always be triggered again, whatever its "retrigger"
                            // property says.
                            pTrigger.CanBeRetriggered = true;

                            // A portal without an id takes its destination level name as its ID.
                            if (trigger.ID == "")
                                pTrigger.ID = pTrigger.DestinationLevel;
                            else
                                pTrigger.ID = trigger.ID;

                            specialTriggers.Add(pTrigger);
                        }
                        else if (obj.Type == "image")
                        {
                            ImageTrigger imgTrigger = new ImageTrigger(trigger.CollisionRectangle, obj.Properties["file"]);
                            imgTrigger.Locked = trigger.Locked;
                            imgTrigger.CanBeRetriggered = trigger.CanBeRetriggered;
                            imgTrigger.ID = trigger.ID;
                            specialTriggers.Add(imgTrigger);
                        }
                        else
                        {
                            specialTriggers.Add(trigger);
                        }
                    }

                    // Collectibles
                    else if (obj.Type == "ammo")
                    {
                        // Ammo objects must be tile objects, because the frame is taken from
                        // obj.Tile using the tileset chosen from that tile above.
                        AmmoBox pAmmo = new AmmoBox(TiledPathToGamePath(curTileset.Image.Source), "", 0.2f);
                        pAmmo.Sprite.SheetIndex = obj.Tile.Gid - curTileset.FirstGid;
                        pAmmo.Position = new Vector2(obj.X, obj.Y);

                        // If no gun is set, the box holds pistol ammo; if no amount is set, it
                        // holds 100.
                        if (obj.Properties.ContainsKey("gun"))
                            pAmmo.GunType = obj.Properties["gun"];
                        else
                            pAmmo.GunType = "pistol";

                        if (obj.Properties.ContainsKey("amount"))
                            pAmmo.AmmoAmount = int.Parse(obj.Properties["amount"]);
                        else
                            pAmmo.AmmoAmount = 100;

                        collectibles.Add(pAmmo);
                    }
                    else if (obj.Type == "health")
                    {
                        HealthPack hPack = new HealthPack(TiledPathToGamePath(curTileset.Image.Source), "", 0.2f);
                        hPack.Sprite.SheetIndex = obj.Tile.Gid - curTileset.FirstGid;
                        hPack.Position = new Vector2(obj.X, obj.Y);

                        // A missing amount defaults to 100.
                        if (obj.Properties.ContainsKey("amount"))
                            hPack.HealAmount = int.Parse(obj.Properties["amount"]);
                        else
                            hPack.HealAmount = 100;

                        collectibles.Add(hPack);
                    }

                    // Cardboard hittables
                    else if (obj.Type == "hittable")
                    {
                        Hittable cBox;

                        // Without an "image" property the default sprite name is used.
                        if (obj.Properties.ContainsKey("image"))
                            cBox = new Hittable(obj.Properties["image"]);
                        else
                            cBox = new Hittable("thrashcan@3");

                        cBox.Position = new Vector2(obj.X, obj.Y);
                        // Hittables go straight into levelWorld, ahead of the named sublists that
                        // are added after the loop.
                        levelWorld.Add(cBox);
                    }
                    else if (obj.Type == "npc")
                    {
                        // A missing or unknown "type" value gives a standard NPC.
                        NPCType type = NPCType.Standard;
                        if (obj.Properties.ContainsKey("type"))
                        {
                            string typeString = obj.Properties["type"];
                            switch (typeString)
                            {
                                case "musician":
                                    type = NPCType.Musician;
                                    break;
                                case "fatty":
                                    type = NPCType.Fatty;
                                    break;
                                case "assassin":
                                    type = NPCType.Assassin;
                                    break;
                                default:
                                    type = NPCType.Standard;
                                    break;
                            }
                        }

                        // Placed NPCs are created with false, while the spawned pedestrians below
                        // use true.
                        NPC npc = new NPC(false, type);
                        npc.Position = new Vector2(obj.X, obj.Y);
                        // Standing is the default; the "state" property below can override it, and
                        // an unknown value leaves it Standing.
                        npc.State = NPCState.Standing;
                        npc.SetAnimation("idle");

                        // Invincible is set only when the property is present; otherwise the NPC
                        // keeps whatever its constructor set.
                        if (obj.Properties.ContainsKey("invincible"))
                        {
                            if (bool.Parse(obj.Properties["invincible"]))
                                npc.Invincible = true;
                            else
                                npc.Invincible = false;
                        }

                        if (obj.Properties.ContainsKey("state"))
                        {
                            string state = obj.Properties["state"];
                            switch (state)
                            {
                                case "attacking":
                                    npc.State = NPCState.Attacking;
                                    break;
                                case "panic":
                                    npc.State = NPCState.Panic;
                                    break;
                                case "quest":
                                    npc.State = NPCState.QuestWaiting;
                                    break;
                                case "attackonsight":
                                    npc.State = NPCState.AttackOnSight;
                                    break;
                            }
                        }

                        // "health" must be an integer, or int.Parse throws.
                        if (obj.Properties.ContainsKey("health"))
                        {
                            npc.Health = int.Parse(obj.Properties["health"]);
                        }

                        if (obj.Properties.ContainsKey("id"))
                        {
                            npc.ID = obj.Properties["id"];
                        }

                        if (obj.Properties.ContainsKey("weapon"))
                        {
                            npc.SetWeapon(obj.Properties["weapon"]);
                        }

                        npcs.Add(npc);
                    }

                    // Path for the cars, taxists and walks
                    else if (obj.Type == "path")
                    {

                        List<Vector2> pList = new List<Vector2>();
                        //Loop the nodes and add them to a list
                        foreach (Tuple<int, int> node in obj.Points)
                        {

                            // Polyline points are relative to the object's position, so an object
                            // at (100, 200) with a point at (16, 0) gives (116, 200).
                            pList.Add(new Vector2(obj.X + node.Item1, obj.Y + node.Item2));
                        }

                        pathList.Add(pList);


                    }
                }
            }
            else
            {
                // A map without a "WorldObjects" object group cannot be loaded.
                throw new Exception("Missing WorldObjects layer in " + level);
            }

            //Add those managers to the level

            levelWorld.Add(specialTriggers);
            levelWorld.Add(collectibles);

            // The "alerts" and "enemy_bullets" lists start empty and are named so that other code
            // can find them in levelWorld.
            GameObjectList alerts = new GameObjectList("alerts");
            levelWorld.Add(alerts);


            GameObjectList enemyBullets = new GameObjectList("enemy_bullets");
            levelWorld.Add(enemyBullets);


            //Cars! 
            if (map.Properties.ContainsKey("carAmount"))
            {
                //Add cars
                int carAmount = int.Parse(map.Properties["carAmount"]);

                // A value of zero or less spawns no cars and does not require any paths.
                if (carAmount > 0)
                {
                    // The path check runs inside the loop, so a positive car count with no paths
                    // throws on the first car.
                    for (int i = 0; i < carAmount; i++)
                    {
                        //Add a new car with a random path
                        if (pathList.Count == 0)
                            throw new Exception("No car paths in the level file");

                        // Each car picks a path at random on its own, so several cars can share
                        // one path.
                        Car car = new Car(pathList[BaseGame.Random.Next(pathList.Count)]);
                        cars.Add(car);
                    }
                }
            }

            //NPC's
            if (map.Properties.ContainsKey("pedestrianAmount"))
            {
                //Add NPC's
                int npcAmount = int.Parse(map.Properties["pedestrianAmount"]);

                // Pedestrians need a layer named "Pedestrian" with tiles, because the Pathfinder
                // below is built from that layer.
                if (npcAmount > 0)
                {
                    //Check if pedestrian paths are available
                    if (map.Layers["Pedestrian"].Tiles.Count == 0)
                        throw new Exception("No tiles in the Pedestrian layer");

                    //Make pathfinder
                    pedestrianPathFinder = new Pathfinder(this, "Pedestrian");

                    // Pedestrians get no position here, unlike the placed NPCs above.
                    for (int i = 0; i < npcAmount; i++)
                    {
                        //Add a new pedestrian
                        npcs.Add(new NPC(true, NPCType.Standard));
                    }
                }
            }
            //Cars get added late, because the cars must be on top of the npcs
            levelWorld.Add(cars);
            // Cars and NPCs are added to levelWorld last of all, after the triggers, collectibles,
            // alerts and enemy bullets.
            levelWorld.Add(npcs);
        }

        /// <summary>
        /// Changes the path of the tiled file to a path that BaseGame understands
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public string TiledPathToGamePath(string path)
        {
            // Removes the ".png" extension and the "Content\\Levels\\" prefix, so
            // "Content\\Levels\\roads.png" becomes "Sprites/Tiles/roads".
            return "Sprites/Tiles/" + path.Replace(".png", "").Replace("Content\\Levels\\", ""); //Change the tile path to a spritepath
        }

        /// <summary>
        /// Gets a tile based on its pixel position
        /// </summary>
        /// <returns></returns>
        public Tile TileOnPixelPosition(Vector2 pos, string layer = "World")
        {
            // Returns null for a layer name the map does not have.
            if (!map.Layers.Contains(layer))
                return null;

            // Divides by a fixed 16 rather than the map's tile size. For example, (40, 17) becomes
            // cell (2, 1), and -1 becomes -1, which the bounds check below rejects.
            pos = new Vector2((float)Math.Floor(pos.X / 16), (float)Math.Floor(pos.Y / 16));

            if (pos.X >= 0 && pos.X < this.map.Width && pos.Y < this.map.Height && pos.Y >= 0)
                return tileGrid[(int)pos.X, (int)pos.Y, map.Layers.IndexOf(map.Layers[layer])];
            return null;
        }

        public bool PositionWalkable(Point pnt, string layer = "World")
        {
            // Takes grid coordinates, not pixels: it scales them by 16 into pixels for the lookup.
            // A cell that is empty or outside the map counts as not walkable.
            Tile tile = TileOnPixelPosition(new Vector2(pnt.X * 16, pnt.Y * 16), layer);

            if (tile == null)
                return false;

            if (tile.Walkable == false)
                return false;

            return true;
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            //Loop all the rows
            foreach (Tile t in tileGrid)
            {
                // Empty cells are skipped. Tiles are drawn from the grid rather than from
                // levelWorld.
                if (t != null)
                    t.Draw(spriteBatch, gameTime);
            }

            levelWorld.Draw(spriteBatch, gameTime);
        }

        public void Update(GameTime gameTime)
        {
            levelWorld.Update(gameTime);
            // Water tiles are drawn through the grid but are updated only here.
            waterTiles.Update(gameTime);
        }

        /// <summary>
        /// Nothing is reset here; reloading a level needs another LoadMap call.
        /// </summary>
        public void Reset()
        {

        }
    }
}
