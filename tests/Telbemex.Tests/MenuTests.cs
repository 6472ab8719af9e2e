/*
 * Runs the game through xUnit tests of the main menu. Each test clears the save data with
 * NewSaveFolder and then gives Play an iterator script. The script first forwards the steps of
 * StartToMenu, then picks a menu entry, waits and presses keys. Along the way it asserts which
 * game state is current and which flags of the menu state are set.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Telbemex.GameStates;
using Xunit;

namespace Telbemex.Tests
{
    public class MenuTests
    {
        [Fact]
        public void ASignsInPicksTheDeviceAndOpensTheMenu()
        {
            // Each test starts from a fresh save folder, so the high-score test finds nothing
            // saved and no test inherits data from another.
            GameRunner.NewSaveFolder();
            GameRunner.Play(game => Script());

            // This script reads the game from Program.theGame rather than a parameter. After the
            // menu opens it checks that the player name is the OS user name, that the menu song is
            // playing, and that a storage device was picked with saving left on.
            IEnumerable<object> Script()
            {
                TelbemexGameClass game = Program.theGame;
                // Helper iterators are flattened with foreach and yield return, so their steps run
                // in order inside this script.
                foreach (object o in GameRunner.StartToMenu(game)) yield return o;
                Assert.Equal(System.Environment.UserName, game.strPlayerName);
                Assert.Contains("menu_song", MediaPlayer.Queue.ActiveSong.Name);
                Assert.NotNull(game.storageDevice);
                Assert.False(game.bNoSaving);
            }
        }

        [Fact]
        public void ControlsOpensFromTheMenuAndEscReturns()
        {
            GameRunner.NewSaveFolder();
            GameRunner.Play(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in GameRunner.StartToMenu(game)) yield return o;
                foreach (object o in GameRunner.Choose(2)) yield return o;
                foreach (object o in GameRunner.WaitUntil(() => game.CurrentState() is GameStateOptions, "the controls")) yield return o;
                foreach (object o in GameRunner.Wait(40)) yield return o;
                foreach (object o in GameRunner.Press(Keys.Escape)) yield return o;
                foreach (object o in GameRunner.WaitUntil(() => game.CurrentState() is GameStateMenu, "the menu again")) yield return o;
            }
        }

        [Fact]
        public void HighScoresShowTheDefaultTableWhenNothingIsSaved()
        {
            GameRunner.NewSaveFolder();
            GameRunner.Play(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in GameRunner.StartToMenu(game)) yield return o;
                foreach (object o in GameRunner.Choose(3)) yield return o;
                // The flag is read by its name through GameRunner.Field, so renaming it in the
                // menu state breaks this test.
                Assert.True(GameRunner.Field<bool>(game.CurrentState(), "bShowHighScore"));
                // With nothing saved, the default table is shown: its first name is "Zeph" and it
                // holds ten scores.
                Assert.Equal("Zeph", game.highScores.highScoreData.strNames[0]);
                Assert.Equal(10, game.highScores.highScoreData.nScores.Length);
                foreach (object o in GameRunner.Wait(40)) yield return o;
                foreach (object o in GameRunner.Press(Keys.Escape)) yield return o;
                Assert.False(GameRunner.Field<bool>(game.CurrentState(), "bShowHighScore"));
                // Escape only clears the flag and leaves GameStateMenu current, so the high scores
                // are drawn inside the menu state.
                Assert.IsType<GameStateMenu>(game.CurrentState());
            }
        }

        [Fact]
        public void CreditsShowOverTheMenuAndBackClosesThem()
        {
            GameRunner.NewSaveFolder();
            GameRunner.Play(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in GameRunner.StartToMenu(game)) yield return o;
                // The same count with Keys.Up lands on the credits entry instead of the high
                // scores that Choose(3) reaches.
                foreach (object o in GameRunner.Choose(3, Keys.Up)) yield return o;
                Assert.True(GameRunner.Field<bool>(game.CurrentState(), "bShowCredits"));
                foreach (object o in GameRunner.Wait(40)) yield return o;
                foreach (object o in GameRunner.Press(Keys.Escape)) yield return o;
                Assert.False(GameRunner.Field<bool>(game.CurrentState(), "bShowCredits"));
                Assert.IsType<GameStateMenu>(game.CurrentState());
            }
        }
    }
}
