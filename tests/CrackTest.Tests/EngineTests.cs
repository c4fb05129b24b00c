/*
 * Checks engine rules on the shared game. It covers how a sprite sheet name sets its cells, how
 * asset lookup treats case, how a GameObjectList updates while children leave, how input reports
 * one-frame edges, and how the pedestrian path finder keeps to its layer. Every test starts from a
 * new game at home.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace CrackTest.Tests
{
    /// <summary>
    /// The engine rules the jobs rest on.
    /// </summary>
    public class EngineTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so Play.NewGame runs before every one.
        /// </summary>
        public EngineTests()
        {
            Play.NewGame();
        }

        [Fact]
        public void SheetCellsAndAssetNamesFollowTheFileName()
        {
            // The expected rectangle puts index 6 at x 32, which is 2 × 16, in the top row of
            // 16-pixel cells.
            var sheet = new SpriteSheet("Sprites/Tiles/floor@4", 6);
            Assert.Equal(16, sheet.CellWidth);
            Assert.Equal(new Rectangle(32, 0, 16, 16), sheet.SourceRectangle);
            // Two paths that differ only in case must give back the same sprite object.
            Assert.Same(BaseGame.AssetManager.GetSprite("Sprites/Enemy/enemy@2"), BaseGame.AssetManager.GetSprite("Sprites/ENEMY/Enemy@2"));
        }

        [Fact]
        public void ListsKeepUpdatingWhenAChildLeavesAndExplosionsEnd()
        {
            var list = new GameObjectList();
            // This fully transparent particle leaves the list during the update, but the other
            // child must still be updated in the same pass and move by its velocity.
            var leaving = new FadingParticle("Sprites/Particles/note") { Alpha = 0 };
            var staying = new GameObject { Velocity = new Vector2(1, 0) };
            list.Add(leaving);
            list.Add(staying);
            list.Update(Play.Time);
            Assert.Equal(new[] { staying }, list.List);
            Assert.Equal(new Vector2(1, 0), staying.Position);

            list.Add(new Explosion());
            for (int i = 0; i < 20; i++)
                list.Update(Play.Time);
            Assert.Empty(list.List.OfType<Explosion>());
        }

        [Fact]
        public void KeysArePressedOnceAndTheMouseIsReleasedOnce()
        {
            var input = new InputManager();
            var down = new MouseState(3, 4, 120, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            input.Update(new KeyboardState(Keys.Q), down);
            Assert.True(input.KeyPressed(Keys.Q) && input.MouseLeftDown());
            Assert.Equal(120, input.MouseScroll());
            // A default MouseState has scroll 0 and all buttons up. The scroll therefore reads as
            // the change 0 − 120, and the left button as just released. Q is still held, so it
            // counts as down but not newly pressed.
            input.Update(new KeyboardState(Keys.Q), new MouseState());
            Assert.False(input.KeyPressed(Keys.Q));
            Assert.True(input.KeyDown(Keys.Q) && input.MouseLeftButtonReleased());
            Assert.Equal(-120, input.MouseScroll());
        }

        [Fact]
        public void PedestrianPathsKeepToThePedestrianLayer()
        {
            Play.Playing.UnlockTrigger("out");
            Play.Touch("out");
            var finder = Play.Level.pedestrianPathFinder;
            var path = finder.FindPath(new Point(1, 9), new Point(40, 30));
            // The path ends at the goal tile's pixel corner, 40 × 16 by 30 × 16.
            Assert.Equal(new Vector2(640, 480), path.Last());
            // A length of exactly 16 for every step means the path moves one tile at a time and
            // never diagonally.
            Assert.All(path.Zip(path.Skip(1)), step => Assert.Equal(16, (step.Second - step.First).Length()));
            Assert.All(path, p => Assert.True(Play.Level.PositionWalkable(new Point((int)p.X / 16, (int)p.Y / 16), "Pedestrian")));
            // No path is expected to tile (5, 5), and the result must be an empty list rather than
            // null.
            Assert.Empty(finder.FindPath(new Point(1, 9), new Point(5, 5)));
        }
    }
}
