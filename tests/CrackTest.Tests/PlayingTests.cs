/*
 * Exercises play inside the levels: movement and walls, guns and ammo, pickups, triggers and
 * portals, the two maps, NPCs, cars, breakable props, death and restart. Each test starts a new
 * game at home and steps frames through Play. It places the player or aims the crosshair directly
 * instead of walking there. Tests that need the city go through ToCity, and most checks read lists
 * out of the current level world by id.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CrackTest.Tests
{
    public class PlayingTests
    {
        /// <summary>
        /// Runs before every test, so each one starts at home with no save file.
        /// </summary>
        public PlayingTests()
        {
            Play.NewGame();
        }

        /// <summary>
        /// The out portal must be unlocked first: touching it while locked only opens a dialogue,
        /// as the trigger test shows.
        /// </summary>
        private static void ToCity()
        {
            Play.Playing.UnlockTrigger("out");
            Play.Touch("out");
        }

        private static T[] InWorld<T>()
        {
            return Play.Level.LevelWorld.List.OfType<T>().ToArray();
        }

        [Fact]
        public void StartGameOpensHomeWithThePlayerAndTheHud()
        {
            Assert.Equal("Home", Play.Level.LevelName);
            Assert.Equal(new Vector2(240, 304), Play.Player.Position);
            Assert.Equal(2, BaseGame.Camera.Zoom);
            var texts = PlayingState.GameWorld.List.OfType<TextGameObject>().Select(t => t.Text).ToArray();
            Assert.Contains("KNIFE", texts);
            Assert.Contains("Health: 50", texts);

            Play.Frames(30);
            Assert.True(BaseGame.Camera.Y > 0, "the camera follows the player down");
        }

        [Fact]
        public void WallsStopThePlayerAndTheLevelHoldsHim()
        {
            // Ten frames of D reach x 260, and ten frames of Left return to 240, so both keys move
            // the player 20 pixels in that time.
            Play.Frames(10, Keys.D);
            Assert.Equal(260, Play.Player.Position.X);
            Play.Frames(10, Keys.Left);
            Assert.Equal(240, Play.Player.Position.X);

            // After 60 frames of W, Position.Y + 14 must lie between 192 and 208, which is row
            // 12's pixel range, so the wall stops him about one tile up.
            Play.Stand(5, 13);
            Play.Frames(60, Keys.W);
            Assert.InRange(Play.Player.Position.Y + 14, 12 * 16, 13 * 16);

            // A position left of and below the level is pulled back in one frame to x 0 and to
            // TotalHeight − 16.
            Play.Player.Position = new Vector2(-40, 900);
            Play.Frame();
            Assert.Equal(new Vector2(0, Play.Level.TotalHeight - 16), Play.Player.Position);
        }

        [Fact]
        public void GunsFireTowardTheCrosshairAndSwitch()
        {
            var player = Play.Player;
            Play.Shoot(() => player.Position + new Vector2(40, 0));
            Assert.True(player.CurrentGun.IsActive, "the knife stabs");

            player.SwitchToGun("pistol");
            player.CurrentGun.Ammo = 2;
            // The target lies 100 pixels right and 8 down, so the bullet flies almost straight
            // right, and one round is spent.
            Play.Shoot(() => player.Position + new Vector2(100, 8));
            var bullet = player.BulletList.List.OfType<Bullet>().Single();
            Assert.True(bullet.DirectionVector.X > 0.9f);
            Assert.Equal(1, player.CurrentGun.Ammo);

            // Press holds a key for one frame and then releases it. Q steps back to the knife, and
            // E steps forward to the pistol.
            Play.Press(Keys.Q);
            Assert.Equal("knife", player.CurrentGun.Name);
            Play.Press(Keys.E);
            Assert.Equal("pistol", player.CurrentGun.Name);

            // This shot spends the last round, after which the player is back on the knife.
            Play.Shoot(() => player.Position + new Vector2(100, 8));
            Assert.Equal("knife", player.CurrentGun.Name);

            player.SwitchToGun("bazooka");
            player.CurrentGun.Ammo = 1;
            Play.Shoot(() => player.Position + new Vector2(100, 8));
            for (int i = 0; i < 60 && !player.BulletList.List.OfType<Explosion>().Any(); i++)
                Play.Frame();
            Assert.NotEmpty(player.BulletList.List.OfType<Explosion>());

            // A grenade that rolls to a stop against a wall explodes once.
            var stop = new Vector2(88, 192.5f);
            // Assert.Single fails both when no explosion appears at this spot and when a second
            // one does.
            player.BulletList.Add(new Bullet(stop, new Vector2(0, -1)) { IsExplosive = true, BulletSpeed = 0.5f, BulletSpeedMultiply = 1 });
            Play.Frame();
            Assert.Single(player.BulletList.List.OfType<Explosion>(), e => e.Position == stop);

            // A gun that no one holds yet updates on its own.
            AllWeapons.LoadWeapons()["pistol"].Update(Play.Time);
        }

        [Fact]
        public void EveryGunHasAnAmmoBoxInALevel()
        {
            // Each level file is loaded on its own, and the gun type of every ammo box in its
            // collectibles list is gathered.
            var boxed = Directory.GetFiles("Content/Levels", "*.tmx")
                .Select(file => new TileLevel("Levels/" + Path.GetFileName(file)).LevelWorld.Find("collectibles") as GameObjectList)
                .SelectMany(list => list.List.OfType<AmmoBox>().Select(box => box.GunType));
            var guns = AllWeapons.LoadWeapons().Values.Where(gun => !gun.IsMelee).Select(gun => gun.Name);
            // Comparing sorted distinct names means each non-melee gun has a box somewhere, and no
            // box names a gun outside that set.
            Assert.Equal(guns.OrderBy(name => name), boxed.Distinct().OrderBy(name => name));
        }

        [Fact]
        public void AmmoBoxesArmAndHealthPacksHeal()
        {
            ToCity();
            var player = Play.Player;
            // In the city, tile (7, 7) gives the pistol with 30 rounds, and tile (3, 7) raises
            // health from 50 to 80. Both pickups leave the list, which then holds five
            // collectibles.
            player.Position = new Vector2(7 * 16, 7 * 16 - 8);
            Play.Frame();
            Assert.Equal("pistol", player.CurrentGun.Name);
            Assert.Equal(30, player.CurrentGun.Ammo);

            player.Position = new Vector2(3 * 16, 7 * 16 - 8);
            Play.Frame();
            Assert.Equal(80, player.Health);
            Assert.Equal(5, Play.List("collectibles").List.Count);
        }

        [Fact]
        public void TriggersOpenDialoguesImagesAndPortals()
        {
            // Before the note is read, the out portal only opens a dialogue, and the player stays
            // at home.
            Play.Touch("out");
            Assert.Equal(MoveState.Entering, Play.Dialogue.State);
            Play.ReadDialogue();
            Assert.Equal("Home", Play.Level.LevelName);

            Play.Touch("note");
            Assert.Equal(MoveState.Entering, Play.Dialogue.State);
            Play.ReadDialogue();
            Assert.Equal("Quest: Go outside", Play.Quest);

            Play.Touch("out");
            Assert.Equal("City", Play.Level.LevelName);
            // Entering the city places the player at tile (6, 6) and writes save.xml next to the
            // test binaries.
            Assert.Equal(new Vector2(6 * 16, 6 * 16), Play.Player.Position);
            Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "save.xml")));

            // Standing on a trigger that may fire again shows its image once.
            Play.List("specialTriggers").List.OfType<ImageTrigger>().Single().CanBeRetriggered = true;
            // Three frames on the image trigger must still show a single overlay. The exact type
            // check leaves out overlays of derived types.
            Play.Stand(35, 7);
            Play.Frames(3);
            Assert.Single(PlayingState.GameWorld.List.OfType<ImageOverlay>(), o => o.GetType() == typeof(ImageOverlay));
            Play.Press(Keys.Space);
            Assert.DoesNotContain(PlayingState.GameWorld.List, o => o.GetType() == typeof(ImageOverlay));
        }

        [Fact]
        public void MAndNShowTheMaps()
        {
            var worldMap = PlayingState.GameWorld.List.OfType<WorldOverlay>().Single();
            var minimap = PlayingState.minimap;
            Play.Stand(20, 16);
            Play.Press(Keys.M);
            Assert.True(minimap.Visible);

            // The player's red dot lies on his tile of the map, which is drawn 1.25 times its size.
            var device = BaseGame.Graphics.GraphicsDevice;
            // The minimap is drawn alone into an offscreen target the size of the screen, and its
            // pixels are then read back row by row.
            var target = new RenderTarget2D(device, BaseGame.Screen.X, BaseGame.Screen.Y);
            var batch = new SpriteBatch(device);
            device.SetRenderTarget(target);
            device.Clear(Color.Transparent);
            batch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp);
            minimap.Draw(batch, Play.Time);
            batch.End();
            device.SetRenderTarget(null);
            var pixels = new Color[target.Width * target.Height];
            target.GetData(pixels);
            // The first pure red pixel is the dot. Its column is index % width, and its row is
            // index / width.
            int dot = Array.IndexOf(pixels, Color.Red);
            Vector2 tile = new Vector2(20, 16);
            // With zoom 2, tile (20, 16) lies 25 and 20 map units past the minimap's corner, so 50
            // and 40 pixels past minimap.Position × 2. Two pixels of slack are allowed.
            Vector2 expected = (minimap.Position + tile * 1.25f) * BaseGame.Camera.Zoom;
            Assert.InRange(dot % target.Width, expected.X - 2, expected.X + 2);
            Assert.InRange(dot / target.Width, expected.Y - 2, expected.Y + 2);
            Play.Press(Keys.N);
            Assert.True(worldMap.Visible);
            // M and N each toggle a map, so pressing each again hides both.
            Play.Press(Keys.M);
            Play.Press(Keys.N);
            Assert.False(PlayingState.minimap.Visible || worldMap.Visible);
        }

        [Fact]
        public void NpcsArePlacedPedestriansWalkAndShotsHurt()
        {
            ToCity();
            Assert.Equal(NPCState.QuestWaiting, Play.Npc("person1").State);
            Assert.Equal(400, Play.Npc("person2").Health);
            Assert.Equal(NPCState.Attacking, Play.Npc("thug").State);
            Assert.Equal(150, Play.Npc("thug").Health);
            Assert.True(Play.Npc("musician").Invincible);

            var walkers = Play.List("npcs").List.Cast<NPC>().Where(n => n.ID == "npc").ToArray();
            Assert.Equal(4, walkers.Length);
            Play.Frames(2);
            // Only walkers in the Walking state are checked, and each must stand on a tile of the
            // Pedestrian layer.
            Assert.All(walkers.Where(n => n.State == NPCState.Walking), n => Assert.True(Play.Level.PositionWalkable(new Point((int)n.Position.X / 16, (int)n.Position.Y / 16), "Pedestrian")));
            var walker = walkers.First(n => n.State == NPCState.Walking);
            Vector2 start = walker.Position;
            Play.Frames(30);
            Assert.NotEqual(start, walker.Position);

            var thug = Play.Npc("thug");
            var player = Play.Player;
            player.SwitchToGun("pistol");
            player.CurrentGun.Ammo = 5;
            // Shooting stops at the first hit. Each frame, the aim moves the player 40 pixels
            // below the thug and targets a point 8 pixels into him.
            for (int shot = 0; shot < 5 && thug.Health == 150; shot++)
            {
                Play.Shoot(() =>
                {
                    player.Position = thug.Position + new Vector2(0, 40);
                    return thug.Position + new Vector2(8, 8);
                });
                Play.Frames(10);
            }
            Assert.True(thug.Health < 150);
            Assert.NotEmpty(InWorld<SimpleParticle>());
        }

        [Fact]
        public void AttackingNpcsShootThePlayer()
        {
            ToCity();
            // At 60 pixels to the thug's right, three frames are enough for him to have fired.
            Play.Player.Position = Play.Npc("thug").Position + new Vector2(60, 0);
            Play.Frames(3);
            Assert.NotEmpty(Play.List("enemy_bullets").List.OfType<Bullet>());
        }

        [Fact]
        public void AttackOnSightNpcsWaitUntilTheySeeThePlayer()
        {
            PlayingState.LevelManager.LoadLevel("Levels/mall.tmx");
            var assassin = Play.Npc("assassin");
            // At tile (3, 10), the assassin keeps waiting through ten frames. At (33, 12), a
            // single frame turns him to attacking.
            Play.Stand(3, 10);
            Play.Frames(10);
            Assert.Equal(NPCState.AttackOnSight, assassin.State);
            Play.Stand(33, 12);
            Play.Frame();
            Assert.Equal(NPCState.Attacking, assassin.State);
        }

        [Fact]
        public void CarsDriveRunThePlayerOverAndExplode()
        {
            ToCity();
            var cars = Play.List("cars");
            Play.Frame();
            var car = cars.List.OfType<Car>().First();
            Vector2 start = car.Position;
            Play.Frame();
            // Over one frame, the car must move between 1.4 and 1.6 pixels.
            Assert.InRange((car.Position - start).Length(), 1.4f, 1.6f);

            var player = Play.Player;
            // Standing 6 pixels left of and 12 above the car puts the player in its way.
            player.Position = car.Position - new Vector2(6, 12);
            Play.Frame();
            Assert.Equal(PlayerState.RunOver, player.State);
            // Both cars may have drawn the same path, and then both run the player over.
            Assert.InRange(player.Health, 40, 45);
            // Off the road at (192, 48), up to 125 frames let the run-over state end.
            player.Position = new Vector2(12 * 16, 3 * 16);
            Play.Frames(125);
            Assert.Equal(PlayerState.Walking, player.State);

            // Beside the road a pedestrian may take the shot, the other car may run the player over
            // or a talk trigger may open a dialogue, so the player tries a few times.
            player.SwitchToGun("pistol");
            player.CurrentGun.Ammo = 8;
            for (int shot = 0; shot < 8 && cars.List.Contains(car); shot++)
            {
                // Each try waits until he is no longer run over and closes any open dialogue
                // before aiming.
                while (player.State == PlayerState.RunOver)
                    Play.Frame();
                Play.ReadDialogue();
                Play.Shoot(() =>
                {
                    // (−Velocity.Y, Velocity.X) is perpendicular to the car's travel. The player
                    // therefore stands 27 velocity lengths to its side, about 40 pixels at 1.5 a
                    // frame. The aim leads the car by three frames of travel.
                    player.Position = car.Position + new Vector2(-car.Velocity.Y, car.Velocity.X) * 27;
                    return car.Position + car.Velocity * 3;
                });
                Play.Frames(5);
            }
            Assert.DoesNotContain(car, cars.List);
            Assert.NotEmpty(InWorld<Explosion>());
        }

        [Fact]
        public void ShotPropsBreak()
        {
            ToCity();
            // The first Hittable in the city is shot from 40 pixels to its left, and the hit moves
            // its sprite to sheet cell 2.
            var can = InWorld<Hittable>().First();
            var player = Play.Player;
            player.SwitchToGun("pistol");
            player.CurrentGun.Ammo = 5;
            player.Position = can.Position + new Vector2(-40, -2);
            Play.Shoot(() => can.Position + new Vector2(6, 7));
            Play.Frames(5);
            Assert.Equal(2, can.Sprite.SheetIndex);
        }

        [Fact]
        public void DeathReloadsTheSaveAndF12Restarts()
        {
            ToCity();
            var city = Play.Level;
            Play.Player.Position = new Vector2(200, 40);
            Play.Player.Health = 0;
            // One frame at zero health reloads the save. This gives a new City level and 50
            // health, and puts the player back near the entry point at x 96.
            Play.Frame();
            Assert.Equal(50, Play.Player.Health);
            Assert.Equal("City", Play.Level.LevelName);
            Assert.NotSame(city, Play.Level);
            Assert.InRange(Play.Player.Position.X, 90, 100);

            // F12 restarts at home and deletes save.xml. F1 toggles the music on each press.
            Play.Press(Keys.F12);
            Assert.Equal("Home", Play.Level.LevelName);
            Assert.Equal(new Vector2(240, 304), Play.Player.Position);
            Assert.False(File.Exists(Path.Combine(AppContext.BaseDirectory, "save.xml")));

            bool music = TestGame.Music;
            Play.Press(Keys.F1);
            Assert.Equal(!music, TestGame.Music);
            Play.Press(Keys.F1);
            Assert.Equal(music, TestGame.Music);
        }
    }
}
