using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Telbemex.GameStates;
using Xunit;

namespace Telbemex.Tests
{
    public class MenuTests
    {
        static bool MenuFlag(TelbemexGameClass game, string strField)
        {
            return (bool)typeof(GameStateMenu).GetField(strField, BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(game.CurrentState());
        }

        [Fact]
        public void ASignsInPicksTheDeviceAndOpensTheMenu()
        {
            GameRunner.NewSaveFolder();
            GameRunner.Play(game => Script());

            IEnumerable<object> Script()
            {
                TelbemexGameClass game = Program.theGame;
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
                foreach (object o in GameRunner.Press(Keys.Down)) yield return o;
                foreach (object o in GameRunner.Wait(12)) yield return o;
                foreach (object o in GameRunner.Press(Keys.Down)) yield return o;
                foreach (object o in GameRunner.Press(Keys.Space)) yield return o;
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
                for (int i = 0; i < 3; i++)
                {
                    foreach (object o in GameRunner.Press(Keys.Down)) yield return o;
                    foreach (object o in GameRunner.Wait(12)) yield return o;
                }
                foreach (object o in GameRunner.Press(Keys.Space)) yield return o;
                Assert.True(MenuFlag(game, "bShowHighScore"));
                Assert.Equal("Zeph", game.highScores.highScoreData.strNames[0]);
                Assert.Equal(10, game.highScores.highScoreData.nScores.Length);
                foreach (object o in GameRunner.Wait(40)) yield return o;
                foreach (object o in GameRunner.Press(Keys.Escape)) yield return o;
                Assert.False(MenuFlag(game, "bShowHighScore"));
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
                foreach (object o in GameRunner.Press(Keys.Up)) yield return o;
                foreach (object o in GameRunner.Wait(12)) yield return o;
                foreach (object o in GameRunner.Press(Keys.Up)) yield return o;
                foreach (object o in GameRunner.Wait(12)) yield return o;
                foreach (object o in GameRunner.Press(Keys.Up)) yield return o;
                foreach (object o in GameRunner.Press(Keys.Space)) yield return o;
                Assert.True(MenuFlag(game, "bShowCredits"));
                foreach (object o in GameRunner.Wait(40)) yield return o;
                foreach (object o in GameRunner.Press(Keys.Escape)) yield return o;
                Assert.False(MenuFlag(game, "bShowCredits"));
                Assert.IsType<GameStateMenu>(game.CurrentState());
            }
        }
    }
}
