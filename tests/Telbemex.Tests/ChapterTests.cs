/*
 * Plays whole chapters through a scripted game runner. Each test is an iterator that the runner
 * steps once per frame. Each yield of null waits one frame, and each nested helper's steps are
 * passed on with foreach. The tests check how levels follow one another, what each hands the hero,
 * and how the chapter select locks chapters by progress and trial. Helpers reach private fields of
 * the game states by name through GameRunner.Field and reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Telbemex.GameObjects;
using Telbemex.GameObjects.Chapter3Enemies;
using Telbemex.GameStates;
using Telbemex.GameStates.Screens;
using Telbemex.Levels;
using Telbemex.Levels.Chapter1;
using Telbemex.Levels.Chapter2;
using Telbemex.Levels.Chapter3;
using Telbemex.Levels.Chapter4;
using Telbemex.Levels.TransitionScreens;
using Telbemex.UIElements;
using Xunit;

namespace Telbemex.Tests
{
    public class ChapterTests
    {
        /// <summary>
        /// The chapter buttons of the open chapter select, or null when none is open.
        /// </summary>
        static UIButton[] ChapterButtons(TelbemexGameClass game)
        {
            // Read through private fields named "chpSelect" and "m_buttonGroup", so renaming
            // either field in the game breaks these tests.
            if (!(game.CurrentState() is GameStateGame))
                return null;
            ChapterSelectScreen select = GameRunner.Field<ChapterSelectScreen>(game.CurrentState(), "chpSelect");
            if (select == null)
                return null;
            return GameRunner.Field<UIButtonGroup>(select, "m_buttonGroup").arButtons;
        }

        static bool[] Locked(TelbemexGameClass game)
        {
            // Call only while a chapter select is open: with no buttons, ChapterButtons returns
            // null, and Array.ConvertAll throws on a null array.
            return Array.ConvertAll(ChapterButtons(game), button => button.bDisabled);
        }

        /// <summary>
        /// Kills wave after wave until the level has spawned its last wave, then every enemy but
        /// one of the spared kind, which leaves fewer than would bring another wave: while that
        /// one lives, the level must neither complete nor move past its last wave. Once the rest
        /// die too, it completes into its post-mortem.
        /// </summary>
        static IEnumerable<object> HoldOnTheLastWaveThenComplete(TelbemexGameClass game, GameLevelLogic level, Type sparedType)
        {
            GameMap map = GameRunner.MapOf(game);
            // Leaves the loop only once the last wave has spawned and has enemies on the map.
            // Killing everything every 10th frame lets each wave spawn and be cleared in turn. The
            // 3000-frame cap turns a stalled level into a test failure instead of a hang.
            for (int i = 0; !(level.m_nCurrentWave == level.m_nMaxWaves && level.m_nEnemiesAlive > 0); i++)
            {
                if (i >= 3000)
                    throw new Xunit.Sdk.XunitException("Timed out reaching the last wave of " + level.GetType().Name);
                // Checked every frame, so the level must never hand over to the next one before
                // its last wave has spawned.
                Assert.Same(level, map.m_tmCurrent);
                // Renewed each frame so enemies can never kill the hero during the run.
                map.m_mHero.MakeImmune(10);
                if (i % 10 == 0)
                    GameRunner.KillAllEnemies(map);
                yield return null;
            }

            // Takes the first live enemy of the spared kind; the other enemies are killed and this
            // one is kept alive.
            GameObject spared = map.m_lstGameObjects.Find(gObj => gObj.GetType() == sparedType && !gObj.m_bDying);
            // A snapshot of every object not on the hero's team at this moment, so anything
            // spawned later is not in the list and not killed below.
            List<GameObject> others = map.m_lstGameObjects.FindAll(gObj => gObj.m_nTeam != map.m_mHero.m_nTeam && gObj != spared);
            for (int i = 0; others.Exists(gObj => !gObj.m_bDying && !gObj.m_bDead); i++)
            {
                if (i >= 120)
                    throw new Xunit.Sdk.XunitException("Timed out killing the last wave of " + level.GetType().Name);
                map.m_mHero.MakeImmune(10);
                foreach (GameObject gObj in others)
                {
                    if (!gObj.m_bDying && !gObj.m_bDead)
                        gObj.ApplyEffectDamage(-100000, map.m_mHero);
                }
                yield return null;
            }
            Assert.InRange(level.m_nEnemiesAlive, 1, level.EnemyCountOf(0));

            // Watches up to 60 frames, or until the spared enemy starts dying. On every one of
            // them, the level must still be current, not complete, and still on its last wave.
            for (int i = 0; i < 60 && !spared.m_bDying; i++)
            {
                map.m_mHero.MakeImmune(10);
                yield return null;
                Assert.Same(level, map.m_tmCurrent);
                Assert.False(level.IsComplete);
                Assert.Equal(level.m_nMaxWaves, level.m_nCurrentWave);
            }

            foreach (object o in GameRunner.ClearLevel(game)) yield return o;
            // Clearing the last wave moves the count one past the maximum; for example, a level of
            // 5 waves ends on 6.
            Assert.Equal(level.m_nMaxWaves + 1, level.m_nCurrentWave);
            Assert.IsType<LevelTransitionPostMortem>(map.m_tmCurrent);
        }

        [Fact]
        public void LevelThirteenHandsTheBotsAndCompletesAfterItsLastWave()
        {
            GameRunner.NewSaveFolder();
            GameRunner.Play(game => Script(game), bTrial: false);

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                // The map reports chapter 3, as the next assert checks.
                foreach (object o in GameRunner.StartChapter(game, 4, 3)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                Assert.Equal(3, map.m_nCurrentChapter);
                // Starting points are spent before any level is played.
                foreach (object o in GameRunner.SpendStartingPoints(game)) yield return o;
                foreach (object o in GameRunner.SkipTo<Level11Logic>(game)) yield return o;
                foreach (object o in GameRunner.ClearLevel(game)) yield return o;
                foreach (object o in GameRunner.SkipTo<Level12Logic>(game)) yield return o;
                foreach (object o in GameRunner.ClearLevel(game)) yield return o;
                // After levels 11 and 12 the hero still has no bots, so the bots asserted next
                // must come from level 13.
                Assert.DoesNotContain(map.m_mHero.m_lstItems, item => item.m_nItemType == GameConstants.ITEM_TYPES.Bots);

                foreach (object o in GameRunner.SkipTo<Level13Logic>(game)) yield return o;
                Assert.Equal(GameConstants.ITEM_TYPES.Bots, map.m_mHero.m_iCurrentItem.m_nItemType);
                GameLevelLogic level = (GameLevelLogic)map.m_tmCurrent;
                // The last wave is held open by sparing a Skeleton.
                foreach (object o in HoldOnTheLastWaveThenComplete(game, level, typeof(Skeleton))) yield return o;
                foreach (object o in GameRunner.SkipTo<Level14Logic>(game)) yield return o;
            }
        }

        [Fact]
        public void LevelSixteenHandsTheMachineGunStartsTheChapterFourSongAndCompletesAfterItsLastWave()
        {
            GameRunner.NewSaveFolder();
            GameRunner.Play(game => Script(game), bTrial: false);

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in GameRunner.StartChapter(game, 4, 4)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                Assert.Equal(4, map.m_nCurrentChapter);
                // The content manager caches loaded assets, so this load returns the same Song the
                // game loads, and Assert.Same can compare it with the active song.
                Song chapter4Song = game.Content.Load<Song>(GameConstants.Chapter4Music);
                // At the chapter start the song is not playing yet, and the hero has no machine
                // gun; level 16 must bring both.
                Assert.NotSame(chapter4Song, MediaPlayer.Queue.ActiveSong);
                Assert.DoesNotContain(map.m_mHero.m_lstWeapons, weapon => weapon.m_atAmmoType == GameConstants.AMMO_TYPES.MachineGun);
                foreach (object o in GameRunner.SpendStartingPoints(game)) yield return o;

                foreach (object o in GameRunner.SkipTo<Level16Logic>(game)) yield return o;
                Assert.Equal(GameConstants.AMMO_TYPES.MachineGun, map.m_mHero.m_wCurrentWeapon.m_atAmmoType);
                Assert.Same(chapter4Song, MediaPlayer.Queue.ActiveSong);
                GameLevelLogic level = (GameLevelLogic)map.m_tmCurrent;
                // Here a MiniSpider is the enemy spared to hold the last wave open.
                foreach (object o in HoldOnTheLastWaveThenComplete(game, level, typeof(MiniSpider))) yield return o;
                foreach (object o in GameRunner.SkipTo<Level17Logic>(game)) yield return o;
            }
        }

        [Fact]
        public void ChaptersTwoToFourPlayInOrderToTheWinScreenAndTheScoreIsSaved()
        {
            GameRunner.NewSaveFolder();
            GameRunner.Play(game => Script(game), bTrial: false);

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                Type[] levels =
                {
                    typeof(Level6Logic), typeof(Level7Logic), typeof(Level8Logic), typeof(Level9Logic), typeof(Level10Logic),
                    typeof(Level11Logic), typeof(Level12Logic), typeof(Level13Logic), typeof(Level14Logic), typeof(Level15Logic),
                    typeof(Level16Logic), typeof(Level17Logic), typeof(Level18Logic), typeof(Level19Logic), typeof(Level20Logic),
                };
                foreach (object o in GameRunner.StartChapter(game, 2, 2)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                foreach (object o in GameRunner.SpendStartingPoints(game)) yield return o;

                // Five levels per chapter, so the chapter is 2 + i / 5 with integer division. For
                // example, i = 7, Level13Logic, gives 2 + 1 = 3, and i = 10, Level16Logic, gives
                // 4.
                for (int i = 0; i < levels.Length; i++)
                {
                    foreach (object o in GameRunner.SkipTo<GameLevelLogic>(game)) yield return o;
                    Assert.IsType(levels[i], map.m_tmCurrent);
                    Assert.Equal(2 + i / 5, map.m_nCurrentChapter);
                    foreach (object o in GameRunner.ClearLevel(game)) yield return o;
                }

                foreach (object o in GameRunner.SkipTo<LevelTransitionScreen>(game)) yield return o;
                // The win screen is told apart only by the private sprite path it was given, read
                // by reflection.
                Assert.Equal(GameConstants.WinScreenBackground, typeof(LevelTransitionScreen)
                    .GetField("strSpritePath", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(map.m_tmCurrent));
                // After the win screen, nothing is left queued on the timeline.
                Assert.Empty(map.m_lstGameTimeline);
                int nScore = map.m_mHero.m_nScore;
                Assert.True(nScore > 0);

                // Enter would be ignored while input is disabled, so the test waits before
                // pressing it.
                foreach (object o in GameRunner.WaitUntil(() => !game.GameInput.DisableInput, "the win screen to take input")) yield return o;
                foreach (object o in GameRunner.Press(Keys.Enter)) yield return o;
                foreach (object o in GameRunner.WaitUntil(() => game.CurrentState() is GameStateMenu, "the menu")) yield return o;
                // The final score must be in the saved list, under the player's name, and the last
                // chapter completed must now be 4.
                int nPlace = Array.IndexOf(game.highScores.highScoreData.nScores, nScore);
                Assert.True(nPlace >= 0);
                Assert.Equal(game.strPlayerName, game.highScores.highScoreData.strNames[nPlace]);
                Assert.Equal(4, game.highScores.highScoreData.LastChapterCompleted);
            }
        }

        [Fact]
        public void ChapterSelectOpensOnlyReachedChaptersAndALockedChapterCannotBePicked()
        {
            GameRunner.NewSaveFolder();
            GameRunner.Play(game => Script(game), bTrial: false);

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in GameRunner.OpenChapterSelect(game, 3)) yield return o;
                // With the progress given, chapters 1 to 3 are open and 4 is locked.
                Assert.Equal(new[] { false, false, false, true }, Locked(game));

                // Picks the fourth button, the locked chapter 4. Twenty frames later the select is
                // still open and no map exists.
                foreach (object o in GameRunner.Choose(3)) yield return o;
                foreach (object o in GameRunner.Wait(20)) yield return o;
                Assert.NotNull(ChapterButtons(game));
                Assert.Null(GameRunner.MapOf(game));

                // Up from chapter 4 to chapter 1, which is always open.
                foreach (object o in GameRunner.Choose(3, Keys.Up)) yield return o;
                foreach (object o in GameRunner.WaitUntil(() => GameRunner.MapOf(game) != null, "the game")) yield return o;
                Assert.Equal(1, GameRunner.MapOf(game).m_nCurrentChapter);
                // Once a chapter starts, the select is closed, and ChapterButtons returns null.
                Assert.Null(ChapterButtons(game));
                foreach (object o in GameRunner.SkipTo<Level1Logic>(game)) yield return o;
            }
        }

        [Fact]
        public void TrialKeepsChaptersThreeAndFourLockedWhateverTheProgress()
        {
            GameRunner.NewSaveFolder();
            GameRunner.Play(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in GameRunner.OpenChapterSelect(game, 4)) yield return o;
                // Chapters 3 and 4 stay locked even with progress 4 passed in.
                Assert.Equal(new[] { false, false, true, true }, Locked(game));

                // Picking the locked chapter 3 leaves the game on the select with no map.
                foreach (object o in GameRunner.Choose(2)) yield return o;
                foreach (object o in GameRunner.Wait(20)) yield return o;
                Assert.NotNull(ChapterButtons(game));
                Assert.Null(GameRunner.MapOf(game));
            }
        }

        [Fact]
        public void StoryModeGoesStraightToChapterOneBeforeChapterTwoIsReached()
        {
            GameRunner.NewSaveFolder();
            GameRunner.Play(game => Script(game), bTrial: false);

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in GameRunner.StartToMenu(game)) yield return o;
                // Set after the menu is reached, so GetNextState sees progress 1, below 2, when
                // Space starts story mode.
                game.highScores.highScoreData.LastChapterCompleted = 1;
                foreach (object o in GameRunner.Press(Keys.Space)) yield return o;
                foreach (object o in GameRunner.WaitUntil(() => game.CurrentState() is GameStateGame, "the game")) yield return o;
                Assert.Null(ChapterButtons(game));
                GameMap map = GameRunner.MapOf(game);
                Assert.Equal(1, map.m_nCurrentChapter);
                // Story mode opens on a transition screen in chapter 1, with no chapter select in
                // between.
                Assert.IsType<LevelTransitionScreen>(map.m_tmCurrent);
            }
        }
    }
}
