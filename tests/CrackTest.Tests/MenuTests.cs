/*
 * Drives the menu screens with mouse clicks at screen points and checks which game state each
 * button leads to. It also checks the music and window settings that the options change. Each test
 * starts on the title screen after one frame.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CrackTest.Tests
{
    public class MenuTests
    {
        public MenuTests()
        {
            // Reading Play.Game builds the shared game on first use.
            var unused = Play.Game;
            BaseGame.GameStateManager.SetCurrentGameState("BeginState");
            Play.Frame();
        }

        [Fact]
        public void TheTitleScreenPlaysTheSongInALoopAndLeadsToTheGame()
        {
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.True(MediaPlayer.IsRepeating);

            // On the title screen, the buttons at y 150, 250, 350 and 450 lead to play, help,
            // options and exit.
            Play.Click(480, 150);

            Assert.Equal("PlayingState", Play.State);
        }

        [Fact]
        public void HelpGoesBackToTheTitle()
        {
            Play.Click(480, 250);
            Assert.Equal("HelpState", Play.State);

            Play.Click(480, 450);
            Assert.Equal("BeginState", Play.State);
        }

        [Fact]
        public void OptionsToggleTheWindowModeAndTheMusic()
        {
            Play.Click(480, 350);
            Assert.Equal("OptionState", Play.State);
            bool fullscreen = BaseGame.IsFullscreen;

            Play.Click(480, 150);
            // The window mode is checked only after a frame of TestGame's own Update.
            Play.Game.GameFrame();
            Assert.Equal(!fullscreen, BaseGame.IsFullscreen);
            Assert.Equal("OptionState", Play.State);
            Play.Click(480, 150);
            Play.Game.GameFrame();
            Assert.Equal(fullscreen, BaseGame.IsFullscreen);

            Play.Click(480, 250);
            Assert.Equal(0, MediaPlayer.Volume);
            Assert.False(TestGame.Music);
            Play.Click(480, 250);
            Assert.Equal(1, MediaPlayer.Volume);
            Assert.True(TestGame.Music);

            Play.Click(480, 450);
            Assert.Equal("BeginState", Play.State);
        }

        [Fact]
        public void EndGameAndEscapeCloseTheGame()
        {
            // Exited is static and shared by all tests, so it is cleared before each check.
            Play.Exited = false;
            Play.Click(480, 450);
            Assert.Equal("ExitState", Play.State);
            // A real frame lets the exit state close the game. The Exiting handler records the
            // close and cancels it.
            Play.Game.RunOneFrame();
            Assert.True(Play.Exited);

            BaseGame.GameStateManager.SetCurrentGameState("HelpState");
            Play.Exited = false;
            Play.Frame(Keys.Escape);
            Play.Game.RunOneFrame();
            Assert.True(Play.Exited);
        }
    }
}
