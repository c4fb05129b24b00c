/*
 * Plays the story through its quest chain and checks the quest text after each step. Talk walks
 * onto a trigger and reads its dialogue. Kill marks an NPC dead for one frame. PlaySong plays the
 * music minigame from its note chart. A separate test checks the minigame's scoring and its return
 * to play.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace CrackTest.Tests
{
    public class StoryTests
    {
        public StoryTests()
        {
            Play.NewGame();
        }

        private static void Talk(string trigger)
        {
            Play.Touch(trigger);
            Play.ReadDialogue();
        }

        private static void Kill(string npc)
        {
            Play.Npc(npc).State = NPCState.Dead;
            Play.Frame();
        }

        /// <summary>
        /// Plays the minigame by pressing each note's key while it is under the bar.
        /// </summary>
        private static int PlaySong(string file, int frames = 3000)
        {
            // Each line of the chart is one key row, D1 to D4. Each column is one note spot, 100
            // pixels apart starting at x 100, with '.' for no note.
            string[] rows = File.ReadAllLines(Path.Combine("Content/MusicLevels", file));
            var minigame = BaseGame.GameStateManager.FindGameState("MusicState") as MusicState;
            var hit = new bool[4, rows[0].Length];
            int best = 0;
            for (int frame = 0; frame < frames && Play.State == "MusicState"; frame++)
            {
                // The bar sits 50 pixels into the scrolling camera view.
                int bar = 50 + BaseGame.Camera.X;
                var keys = Enumerable.Range(0, 4).Where(row => Enumerable.Range(0, rows[0].Length).Any(column =>
                {
                    int x = 100 + column * 100;
                    // A note is under the bar while its 32-pixel span overlaps bar + 2 to bar +
                    // 12. For column 0 at x 100, that holds while bar runs from 89 to 129.
                    bool under = rows[row][column] != '.' && !hit[row, column] && x < bar + 12 && x + 32 > bar + 2;
                    // Keys go down only on even frames, with an empty frame between, so each press
                    // is new. A note counts as hit only on a frame when its key is sent.
                    if (under && frame % 2 == 0)
                        hit[row, column] = true;
                    return under;
                })).Select(row => Keys.D1 + row).ToArray();
                Play.Frame(frame % 2 == 0 ? keys : new Keys[0]);
                // The run ends when the minigame leaves MusicState or the frames run out, so the
                // highest score seen is returned.
                best = System.Math.Max(best, minigame.Points);
            }
            return best;
        }

        [Fact]
        public void TheStoryPlaysFromHomeToGrandFono()
        {
            Talk("note");
            Assert.Equal("Quest: Go outside", Play.Quest);
            Play.Touch("out");
            Play.Touch("firststep");
            Assert.Equal("Quest: Ask people about Grand Fono", Play.Quest);
            Talk("person1talk");
            Talk("person2talk");
            Talk("person3talk");
            Assert.Equal("Quest: Ask the street musician about Grand Fono", Play.Quest);
            Talk("squaremusician");
            Assert.Equal("MusicState", Play.State);
            // The song must score, and three more frames let the playing state set the next quest.
            Assert.True(PlaySong("Music_1.txt") > 0);
            Play.Frames(3);
            Assert.Equal("Quest: Go to the park", Play.Quest);

            Play.Touch("topark");
            Assert.Equal("Quest: Find the building", Play.Quest);
            Play.Touch("InParkBuilding");
            Assert.Equal("Quest: Find Grand Fono", Play.Quest);
            Talk("randomdialogue");
            Assert.Equal("Quest: Find Johny in the Park", Play.Quest);
            Talk("parkmusicdialogue");
            Assert.True(PlaySong("Music_2.txt") > 0);
            Play.Frames(3);
            Assert.Equal("Quest: Go to the graveyard", Play.Quest);

            Play.Touch("toGraveyard");
            Assert.Equal("Quest: Kill the gangsters", Play.Quest);
            // Every NPC except the pastor is marked dead directly.
            foreach (var gangster in Play.List("npcs").List.Cast<NPC>().Where(n => n.ID != "pastor"))
                gangster.State = NPCState.Dead;
            Talk("pastortalk");
            Assert.Equal("Quest: Go to the mall", Play.Quest);

            Play.Touch("toMall");
            Play.Touch("inShop");
            Assert.Equal("Quest: Find out about Grand Fono", Play.Quest);
            Talk("scared");
            Assert.Equal("Quest: Go to storage room", Play.Quest);
            Play.Touch("toStorage");
            Assert.Equal("Quest: Kill Piccolo Fono", Play.Quest);
            Kill("pf");
            Assert.Equal("Quest: Go to the RLD", Play.Quest);
            // Pages out any dialogue still open before the next portal.
            Play.ReadDialogue();

            Play.Touch("toRLD");
            Assert.Equal("Quest: Find Nimfadora", Play.Quest);
            Talk("FoundHer");
            Assert.Equal("Quest: Go to the suburbs", Play.Quest);
            Play.Touch("toSuburbs");
            Assert.Equal("Quest: Find Grand Fono's home", Play.Quest);
            Play.Touch("grandfonohome");
            Play.Touch("getready");
            Assert.Equal("Quest: Murder Grand Fono", Play.Quest);
            Assert.Equal(NPCState.Attacking, Play.Npc("gf").State);
            Kill("gf");
            Assert.Equal("Quest: GG! Press F12 to restart or just keep exploring!", Play.Quest);
        }

        [Fact]
        public void TheMinigameScoresHitsAndWrongKeysAndReturnsToTheGame()
        {
            Play.Playing.StartMinigame("Content/MusicLevels/Music_1.txt");
            var minigame = BaseGame.GameStateManager.FindGameState("MusicState") as MusicState;
            // The first 400 frames must already score.
            int points = PlaySong("Music_1.txt", 400);
            Assert.True(points > 0);
            // Pressing all four keys at once, with no note under the bar, must lower the score.
            Play.Frame(Keys.D1, Keys.D2, Keys.D3, Keys.D4);
            Assert.True(minigame.Points < points, "a key with no note under the bar costs points");

            // Playing on to the end must hand control back to the playing state.
            PlaySong("Music_1.txt");
            Assert.Equal("PlayingState", Play.State);
        }
    }
}
