using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Telbemex.GameObjects;
using Telbemex.GameStates;
using Telbemex.Levels;
using Telbemex.Levels.Chapter1;
using Telbemex.Levels.TransitionScreens;
using Xunit;

namespace Telbemex.Tests
{
    public class StoryTests
    {
        [Fact]
        public void StoryModeOpensChapterOneIntroThenLevelOne()
        {
            GameRunner.NewSaveFolder();
            GameRunner.Play(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in GameRunner.StartToMenu(game)) yield return o;
                foreach (object o in GameRunner.Press(Keys.Space)) yield return o;
                foreach (object o in GameRunner.WaitUntil(() => GameRunner.MapOf(game) != null, "the game")) yield return o;
                GameMap map = GameRunner.MapOf(game);
                Assert.Equal(1, map.m_nCurrentChapter);
                Assert.IsType<LevelTransitionScreen>(map.m_tmCurrent);
                foreach (object o in GameRunner.SkipTo<Level1Logic>(game)) yield return o;
                Assert.True(map.m_bShowHUD);
                foreach (object o in GameRunner.ClearLevel(game)) yield return o;
                Assert.IsType<LevelTransitionPostMortem>(map.m_tmCurrent);
                foreach (object o in GameRunner.SkipTo<Level2Logic>(game)) yield return o;
            }
        }
    }
}
