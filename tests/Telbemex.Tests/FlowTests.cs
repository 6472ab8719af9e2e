/*
 * End-to-end xUnit tests that play the game through scripted input and check its screens, saves
 * and printed output. Each test starts from a fresh save folder. RunGame then gives
 * GameRunner.Play a script, with Console.Out redirected so both the script and the test can read
 * what the game printed. Scripts are iterators: each yield lets the game advance before the script
 * resumes, and helpers such as Clear, StartLevelOne and KeepPointsUnspent are chained by
 * forwarding each other's yields with foreach. Several helpers write straight into map, level or
 * hero fields to skip waits or force a state, so a script's order of steps decides what the game
 * sees next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Telbemex.Core;
using Telbemex.GameObjects;
using Telbemex.GameObjects.Powerups;
using Telbemex.GameStates;
using Telbemex.GameStates.Screens;
using Telbemex.Levels;
using Telbemex.Levels.Chapter1;
using Telbemex.Levels.Chapter2;
using Telbemex.Levels.Survival;
using Telbemex.Levels.TransitionScreens;
using Telbemex.UIElements;
using Telbemex.UIElements.LevelUp;
using MessageBox = Telbemex.UIElements.MessageBox;
using Xunit;

namespace Telbemex.Tests
{
    /// <summary>
    /// Holds one fact per game flow. s_console is the only state shared between the helpers and the
    /// scripts, and RunGame replaces it on every run.
    /// </summary>
    public class FlowTests
    {
        /// <summary>
        /// The line the game prints when it shows a purchase offer; tests assert on its presence or
        /// absence in the captured console.
        /// </summary>
        const string Offer = "Marketplace offer shown";

        /// <summary>
        /// What the running game has printed so far.
        /// </summary>
        static StringWriter s_console;

        /// <summary>
        /// Sets a non-public instance field on the runtime type of obj. Private fields declared on
        /// a base class aren't found with these flags; GetField then returns null and the SetValue
        /// call throws.
        /// </summary>
        static void SetField(object obj, string strName, object value)
        {
            obj.GetType().GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(obj, value);
        }

        /// <summary>
        /// GameRunner.Play with the console captured; returns what the game printed.
        /// </summary>
        static string RunGame(Func<TelbemexGameClass, IEnumerable<object>> script, bool bTrial = true)
        {
            // The previous writer is kept so the finally block can put it back, even when an
            // assertion inside the script throws.
            TextWriter old = Console.Out;
            // A new writer for each run, so one run's text never carries into the next; scripts
            // read it mid-run through the static field.
            s_console = new StringWriter();
            Console.SetOut(s_console);
            try
            {
                GameRunner.Play(script, bTrial);
            }
            finally
            {
                Console.SetOut(old);
            }
            // The full text of the run, read after Console.Out is restored.
            return s_console.ToString();
        }

        /// <summary>
        /// Writes a save whose default table records progress up to nChapter.
        /// </summary>
        static void WriteSave(string strFolder, int nChapter)
        {
            // CreateDefaults fills the default table; only the chapter progress is changed before
            // writing.
            HighScoreList list = new HighScoreList();
            list.CreateDefaults();
            list.highScoreData.LastChapterCompleted = nChapter;
            // The folder may not exist yet, and File.Create needs it.
            Directory.CreateDirectory(strFolder);
            // The same file name the Esc test later reads back after a run, serialized as
            // HighScoreData so the game loads it at start and offers the later chapter in the
            // chapter select.
            using (FileStream stream = File.Create(Path.Combine(strFolder, "telbemex.sav")))
                new XmlSerializer(typeof(HighScoreData)).Serialize(stream, list.highScoreData);
        }

        /// <summary>
        /// ClearLevel, without the four seconds a cleared level waits before it reports done.
        /// </summary>
        static IEnumerable<object> Clear(TelbemexGameClass game)
        {
            // Assumes the current transition is a playing level; calling Clear on a post-mortem or
            // purchase screen makes this cast throw.
            GameLevelLogic level = (GameLevelLogic)GameRunner.MapOf(game).m_tmCurrent;
            // With the wait at zero, the cleared level reports done on the next update instead of
            // after the delay.
            level.m_nTransitionTime = 0;
            foreach (object o in GameRunner.ClearLevel(game)) yield return o;
        }

        /// <summary>
        /// From the menu into chapter 1, level 1.
        /// </summary>
        static IEnumerable<object> StartLevelOne(TelbemexGameClass game, bool bGift = false)
        {
            // StartToMenu leaves the main menu showing, and Space there starts Story Mode.
            foreach (object o in GameRunner.StartToMenu(game)) yield return o;
            foreach (object o in GameRunner.Press(Keys.Space)) yield return o;
            // The map exists only once the game state has built it; MapOf returns null until then.
            foreach (object o in GameRunner.WaitUntil(() => GameRunner.MapOf(game) != null, "the game")) yield return o;
            // Without the gift, level 1's free point has been given already in this run.
            Level1Logic.bDropPlusOne = !bGift;
            foreach (object o in GameRunner.SkipTo<Level1Logic>(game)) yield return o;
            // Immunity keeps enemies from ending the script's setup early; KillHero clears it
            // explicitly when a death is wanted.
            GameRunner.MapOf(game).m_mHero.MakeImmune(1000);
        }

        /// <summary>
        /// Waits, keeping the hero's ability points unspent so no level-up screen stops the play.
        /// </summary>
        static IEnumerable<object> KeepPointsUnspent(GameMap map, int nFrames)
        {
            for (int i = 0; i < nFrames; i++)
            {
                // Points are dropped before every yield, so the map never sees unallocated points.
                // As the cap test shows, unallocated points open the level-up screen, which would
                // pause play.
                GameRunner.DropPoints(map);
                yield return null;
            }
        }

        static List<GameObject> LivingEnemies(GameMap map)
        {
            // Every object on a team other than the hero's counts as an enemy; dying ones are left
            // out so a kill in progress already counts as gone.
            return map.m_lstGameObjects.Where(g => g.m_nTeam != map.m_mHero.m_nTeam && !g.m_bDying && !g.m_bDead).ToList();
        }

        static IEnumerable<object> WaitForInput(TelbemexGameClass game)
        {
            // Menus and offers turn input off while they appear; a Choose or Press sent before
            // this would be lost.
            foreach (object o in GameRunner.WaitUntil(() => !game.GameInput.DisableInput, "input back on")) yield return o;
        }

        /// <summary>
        /// Kills the hero the way an enemy's blow does; the death animation runs before the map
        /// counts the death.
        /// </summary>
        static void KillHero(GameMap map)
        {
            // First throws if no enemy is left on the map; the enemy found is passed as the source
            // of the blow.
            GameObject enemy = map.m_lstGameObjects.First(g => g.m_nTeam != map.m_mHero.m_nTeam);
            // Both the flag and the timer are cleared, so immunity from StartLevelOne or from a
            // respawn can't absorb the hit.
            map.m_mHero.m_bImmune = false;
            map.m_mHero.m_fImmuneTimer = 0;
            // The amount is far beyond any health the hero can have, since max health is the
            // default plus 25 per health point, capped at 5 points.
            map.m_mHero.ApplyEffectDamage(-100000, enemy);
        }

        // Job: chapter 1 in the trial, with the purchase offer after level 3.
        [Fact]
        public void TrialChapterOnePlaysFiveLevelsWithPostMortemsAndThePurchaseOfferAfterLevelThree()
        {
            // A fresh folder means the default table and no chapter progress.
            GameRunner.NewSaveFolder();
            // Script is a local iterator function; the lambda only hands the game to it.
            string strConsole = RunGame(game => Script(game));
            // Checked on the whole run's output, after the console has been restored.
            Assert.Contains(Offer, strConsole);

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in StartLevelOne(game, true)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                // The HUD is on while a level plays.
                Assert.True(map.m_bShowHUD);
                foreach (object o in Clear(game)) yield return o;
                // Clearing a level hands over to the post-mortem screen, not straight to the next
                // level.
                Assert.IsType<LevelTransitionPostMortem>(map.m_tmCurrent);
                // ClearLevel works by killing enemies, so the tracker must have counted kills.
                Assert.True(map.m_stTracker.nKillsThisLevel > 0);
                // SkipTo steps past the post-mortem until the next level logic is current.
                foreach (object o in GameRunner.SkipTo<Level2Logic>(game)) yield return o;
                // A new level starts its counts afresh, and advancing costs no life.
                Assert.Equal(0, map.m_stTracker.nKillsThisLevel);
                Assert.Equal(0, map.m_stTracker.nLivesLostThisLevel);
                Assert.Equal(0, map.m_stTracker.nLivesLostTotal);
                foreach (object o in Clear(game)) yield return o;
                Assert.IsType<LevelTransitionPostMortem>(map.m_tmCurrent);
                foreach (object o in GameRunner.SkipTo<Level3Logic>(game)) yield return o;
                foreach (object o in Clear(game)) yield return o;

                // In the trial, clearing level 3 brings the purchase offer in place of the
                // post-mortem.
                PurchaseTransition purchase = Assert.IsType<PurchaseTransition>(map.m_tmCurrent);
                Assert.True(purchase.PauseGame);
                foreach (object o in WaitForInput(game)) yield return o;
                // Nothing is printed until the player answers; the offer text appears only once
                // Yes is chosen.
                Assert.DoesNotContain(Offer, s_console.ToString());
                // Choose(0) presses the button that is selected first, here the Yes that accepts
                // the offer.
                foreach (object o in GameRunner.Choose(0)) yield return o;
                Assert.Contains(Offer, s_console.ToString());
                // After Yes, the screen waits to verify the purchase and stays current while it
                // does.
                Assert.True(GameRunner.Field<bool>(purchase, "bWaitToVerify"));
                Assert.Same(purchase, map.m_tmCurrent);
                // PLEASE WAIT holds for 30 seconds; a second is enough here.
                SetField(purchase, "fWaitTime", 1f);
                // The loop ends once the purchase screen is replaced; the last argument is the
                // limit on waiting.
                foreach (object o in GameRunner.WaitUntil(() => map.m_tmCurrent != purchase, "the end of PLEASE WAIT", 120)) yield return o;
                // With nothing bought, play goes on through the usual post-mortem and stays in the
                // trial.
                Assert.IsType<LevelTransitionPostMortem>(map.m_tmCurrent);
                Assert.True(game.IsDemo());

                foreach (object o in GameRunner.SkipTo<Level4Logic>(game)) yield return o;
                foreach (object o in Clear(game)) yield return o;
                Assert.IsType<LevelTransitionPostMortem>(map.m_tmCurrent);
                foreach (object o in GameRunner.SkipTo<Level5Logic>(game)) yield return o;
                foreach (object o in Clear(game)) yield return o;
                Assert.IsType<LevelTransitionPostMortem>(map.m_tmCurrent);
                // After level 5 a transition screen leads into chapter 2 within the same game
                // state.
                foreach (object o in GameRunner.SkipTo<LevelTransitionScreen>(game)) yield return o;
                Assert.Equal(2, map.m_nCurrentChapter);
                Assert.IsType<GameStateGame>(game.CurrentState());
            }
        }

        // Job: the trial stops after level 8; No at a purchase offer plays on.
        [Fact]
        public void TrialPurchaseNoPlaysOnAndTheGameEndsAfterLevelEight()
        {
            // The folder is kept here because the save has to be written into it before the game
            // starts.
            string strFolder = GameRunner.NewSaveFolder();
            // A save with chapter 2 completed makes the chapter select open instead of starting
            // chapter 1.
            WriteSave(strFolder, 2);
            string strConsole = RunGame(game => Script(game));
            Assert.Contains(Offer, strConsole);

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in GameRunner.StartToMenu(game)) yield return o;
                foreach (object o in GameRunner.Press(Keys.Space)) yield return o;
                foreach (object o in GameRunner.WaitUntil(() => game.CurrentState() is GameStateGame, "the chapter select")) yield return o;
                // Gives the chapter select time to appear and take input before a choice is sent.
                foreach (object o in GameRunner.Wait(40)) yield return o;
                // One down from the first chapter picks chapter 2.
                foreach (object o in GameRunner.Choose(1)) yield return o;
                foreach (object o in GameRunner.WaitUntil(() => GameRunner.MapOf(game) != null, "chapter 2")) yield return o;
                GameMap map = GameRunner.MapOf(game);
                Assert.Equal(2, map.m_nCurrentChapter);
                // Starting at chapter 2 brings five points to spend first.
                foreach (object o in GameRunner.SpendStartingPoints(game)) yield return o;
                // SpendStartingPoints puts all five points into Weapons.
                Assert.Equal(5, map.m_mHero.m_abilities.nWeapon);
                foreach (object o in GameRunner.SkipTo<Level6Logic>(game)) yield return o;
                foreach (object o in Clear(game)) yield return o;
                foreach (object o in GameRunner.SkipTo<Level7Logic>(game)) yield return o;
                foreach (object o in Clear(game)) yield return o;

                // Clearing level 7 brings another offer.
                PurchaseTransition purchase = Assert.IsType<PurchaseTransition>(map.m_tmCurrent);
                foreach (object o in WaitForInput(game)) yield return o;
                // Choose(1) moves to No and presses it; the offer closes without printing
                // anything.
                foreach (object o in GameRunner.Choose(1)) yield return o;
                foreach (object o in GameRunner.WaitUntil(() => map.m_tmCurrent != purchase, "the end of the offer", 10)) yield return o;
                Assert.IsType<LevelTransitionPostMortem>(map.m_tmCurrent);
                Assert.DoesNotContain(Offer, s_console.ToString());

                foreach (object o in GameRunner.SkipTo<Level8Logic>(game)) yield return o;
                foreach (object o in Clear(game)) yield return o;
                purchase = Assert.IsType<PurchaseTransition>(map.m_tmCurrent);
                // The score is read before the game ends, because the test compares it with the
                // table afterwards.
                int nScore = map.m_mHero.m_nScore;
                foreach (object o in WaitForInput(game)) yield return o;
                foreach (object o in GameRunner.Choose(0)) yield return o;
                Assert.Contains(Offer, s_console.ToString());
                // A shorter PLEASE WAIT, since the game still ends after it.
                SetField(purchase, "fWaitTime", 0.5f);
                // After the offer following level 8, the trial ends and returns to the menu.
                foreach (object o in GameRunner.WaitUntil(() => game.CurrentState() is GameStateMenu, "the menu", 120)) yield return o;
                Assert.True(game.IsDemo());
                // The score is handed to the table as the game ends.
                HighScoreData data = game.highScores.highScoreData;
                // IndexOf gives -1 when the player's name isn't in the table, so the next assert
                // also checks that the score made the table.
                int nPlace = Array.IndexOf(data.strNames, game.strPlayerName);
                Assert.True(nPlace >= 0);
                Assert.Equal(nScore, data.nScores[nPlace]);
            }
        }

        // Job: score brings an ability point, spent on the level-up screen.
        [Fact]
        public void ScoreBringsAPointThatTheLevelUpScreenSpendsOnTheHero()
        {
            GameRunner.NewSaveFolder();
            RunGame(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in StartLevelOne(game)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                TelbemexCharacter hero = map.m_mHero;
                // With bDropPlusOne false, level 1 has placed no point of its own, so any PlusOne
                // found later came from score.
                Assert.Empty(map.m_lstPowerups.OfType<PlusOne>());

                // One kill short of the score for the next point.
                hero.m_nScoreToNextPt = hero.m_nNextScoreNeeded - GameConstants.Johnny5ScoreValue;
                // Read before the kills, because reaching the threshold raises it.
                int nNeeded = hero.m_nNextScoreNeeded;
                // A single PlusOne is asserted, so one point drops even though every enemy is
                // killed at once.
                GameRunner.KillAllEnemies(map);
                PlusOne plusOne = Assert.Single(map.m_lstPowerups.OfType<PlusOne>());
                // The threshold grows by ScoreIncAmt each time a point is earned: a threshold of N
                // becomes N + ScoreIncAmt.
                Assert.Equal(nNeeded + GameConstants.ScoreIncAmt, hero.m_nNextScoreNeeded);
                // The point has to be picked up before the screen opens.
                Assert.Null(map.m_lvlUpScreen);

                // Beside the point, not on it: it homes in on the hero.
                hero.m_vPosition = plusOne.m_vPosition + new Vector2(12, 0);
                foreach (object o in GameRunner.WaitUntil(() => map.m_lvlUpScreen != null, "the level-up screen", 60)) yield return o;
                // Picking up the PlusOne adds one unallocated point, and that opens the screen.
                Assert.Equal(1, hero.m_abilities.nUnallocated);
                LevelUpScreen screen = map.m_lvlUpScreen;
                foreach (object o in WaitForInput(game)) yield return o;

                // Weapons: the point is spent on the screen's copy, not yet on the hero.
                foreach (object o in GameRunner.Choose(0)) yield return o;
                // The screen works on its own AbilityAlloc field, which is compared here with the
                // hero's.
                GameObjects.Hero.AbilityAlloc copy = GameRunner.Field<GameObjects.Hero.AbilityAlloc>(screen, "abilities");
                Assert.Equal(1, copy.nWeapon);
                Assert.Equal(0, copy.nUnallocated);
                Assert.Equal(0, hero.m_abilities.nWeapon);
                // No point left: a second press spends nothing.
                foreach (object o in GameRunner.Wait(12)) yield return o;
                foreach (object o in GameRunner.Choose(0)) yield return o;
                Assert.Equal(1, GameRunner.Field<GameObjects.Hero.AbilityAlloc>(screen, "abilities").nWeapon);

                // Undo (the last button, up from Weapons) gives the point back.
                foreach (object o in GameRunner.Choose(1, Keys.Up)) yield return o;
                copy = GameRunner.Field<GameObjects.Hero.AbilityAlloc>(screen, "abilities");
                Assert.Equal(0, copy.nWeapon);
                Assert.Equal(1, copy.nUnallocated);

                // Speed (three down from Undo, wrapping), then Accept (three further down).
                foreach (object o in GameRunner.Choose(3)) yield return o;
                Assert.Equal(1, GameRunner.Field<GameObjects.Hero.AbilityAlloc>(screen, "abilities").nSpeed);
                foreach (object o in GameRunner.Choose(3)) yield return o;
                // Accept applies the copy to the hero and closes the screen; two yields let the
                // map drop it.
                foreach (object o in GameRunner.Wait(2)) yield return o;
                Assert.Null(map.m_lvlUpScreen);
                // The static bCreated flag is cleared on close, so another screen can be created
                // later.
                Assert.False(LevelUpScreen.bCreated);
                Assert.Equal(1, hero.m_abilities.nSpeed);
                Assert.Equal(0, hero.m_abilities.nUnallocated);
                // One speed point adds 0.1 to the base run speed, compared to four decimal places.
                Assert.Equal(GameConstants.TelbemexBaseRunSpeed + 0.1f, hero.m_fRunSpeed, 4);
                // Walking keeps the speed point's bonus.
                foreach (object o in GameRunner.WaitUntil(() => !hero.m_bSpawning, "the hero to spawn")) yield return o;
                foreach (object o in GameRunner.Wait(2)) yield return o;
                // Walking speed gets 0.05 per speed point on top of the default.
                Assert.Equal(GameConstants.NormezaDefaultSpeed + 0.05f, hero.m_fSpeed, 4);
            }
        }

        // A rule of the level-up screen: each ability stops at its cap, and points left after
        // Accept bring the screen back.
        [Fact]
        public void AbilitiesStopAtTheirCapsAndPointsLeftAfterAcceptReopenTheScreen()
        {
            GameRunner.NewSaveFolder();
            RunGame(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in StartLevelOne(game)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                TelbemexCharacter hero = map.m_mHero;
                // Setting unallocated points directly is enough for the map to open the screen
                // within a few updates.
                hero.m_abilities.nUnallocated = 7;
                foreach (object o in GameRunner.WaitUntil(() => map.m_lvlUpScreen != null, "the level-up screen", 10)) yield return o;
                LevelUpScreen first = map.m_lvlUpScreen;
                foreach (object o in WaitForInput(game)) yield return o;
                // Health, six times: the sixth is over the cap of 5.
                foreach (object o in GameRunner.Choose(3)) yield return o;
                for (int i = 0; i < 5; i++)
                    foreach (object o in GameRunner.Choose(0)) yield return o;
                GameObjects.Hero.AbilityAlloc copy = GameRunner.Field<GameObjects.Hero.AbilityAlloc>(first, "abilities");
                // 7 points with a cap of 5 on health: 5 are spent and 2 stay unallocated.
                Assert.Equal(5, copy.nHealth);
                Assert.Equal(2, copy.nUnallocated);

                // Accept, two down from Health.
                foreach (object o in GameRunner.Choose(2)) yield return o;
                Assert.Equal(5, hero.m_abilities.nHealth);
                // 5 health points at 25 each raise max health by 125 over the default.
                Assert.Equal(GameConstants.NormezaDefaultHealth + 5 * 25, hero.m_nMaxHealth);
                // The two points left after Accept bring up a new screen instance, not the closed
                // one.
                foreach (object o in GameRunner.WaitUntil(() => map.m_lvlUpScreen != null && map.m_lvlUpScreen != first, "the screen again", 10)) yield return o;
                Assert.Equal(2, GameRunner.Field<GameObjects.Hero.AbilityAlloc>(map.m_lvlUpScreen, "abilities").nUnallocated);
            }
        }

        // Job: P pauses, Y shows the controls.
        [Fact]
        public void PPausesTheWorldAndYShowsTheControls()
        {
            GameRunner.NewSaveFolder();
            RunGame(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in StartLevelOne(game)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                // The level's running time is the clock the pause checks compare.
                GameLevelLogic level = (GameLevelLogic)map.m_tmCurrent;
                GameObject enemy = map.m_lstGameObjects.First(g => g.m_nTeam != map.m_mHero.m_nTeam);

                foreach (object o in GameRunner.Press(Keys.P)) yield return o;
                // P toggles the pause on a single press.
                Assert.True(map.m_bUserPaused);
                float fTime = level.m_fLevelRunningTime;
                Vector2 vEnemy = enemy.m_vPosition;
                foreach (object o in GameRunner.Wait(30)) yield return o;
                Assert.True(map.m_bUserPaused);
                // Thirty yields later, neither the level clock nor the enemy has moved.
                Assert.Equal(fTime, level.m_fLevelRunningTime);
                Assert.Equal(vEnemy, enemy.m_vPosition);

                foreach (object o in GameRunner.Press(Keys.P)) yield return o;
                Assert.False(map.m_bUserPaused);
                foreach (object o in GameRunner.Wait(10)) yield return o;
                Assert.True(level.m_fLevelRunningTime > fTime);

                // Y is held down, not pressed; the controls show only while it is held.
                GameRunner.Hold(Keys.Y, true);
                foreach (object o in GameRunner.Wait(3)) yield return o;
                Assert.True(map.bViewControls);
                fTime = level.m_fLevelRunningTime;
                foreach (object o in GameRunner.Wait(20)) yield return o;
                Assert.True(map.bViewControls);
                // The world is frozen while the controls are shown.
                Assert.Equal(fTime, level.m_fLevelRunningTime);
                GameRunner.Hold(Keys.Y, false);
                foreach (object o in GameRunner.Wait(3)) yield return o;
                Assert.False(map.bViewControls);
                // Releasing Y hides the controls and the clock runs again.
                Assert.True(level.m_fLevelRunningTime > fTime);
            }
        }

        // A rule of the pause: the post-mortem screen cannot be paused.
        [Fact]
        public void PDoesNotPauseThePostMortemScreen()
        {
            GameRunner.NewSaveFolder();
            RunGame(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in StartLevelOne(game)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                foreach (object o in Clear(game)) yield return o;
                Assert.IsType<LevelTransitionPostMortem>(map.m_tmCurrent);
                // The post-mortem screen ignores P.
                foreach (object o in GameRunner.Press(Keys.P)) yield return o;
                Assert.False(map.m_bUserPaused);
            }
        }

        // Job: leaving a game with Esc; the score is kept for the next run.
        [Fact]
        public void EscAsksExitNowNoPlaysOnYesSavesTheScoreThatTheNextRunShows()
        {
            string strFolder = GameRunner.NewSaveFolder();
            RunGame(game => Script(game));
            // The score is in the save file once the first run ends, written when the player
            // leaves with Yes.
            Assert.Contains("4200", File.ReadAllText(Path.Combine(strFolder, "telbemex.sav")));
            // The second run uses the same folder, because NewSaveFolder is not called again.
            RunGame(game => NextRun(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in StartLevelOne(game)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                // Kept so the test can check that No leaves the same state running.
                GameState state = game.CurrentState();
                GameLevelLogic level = (GameLevelLogic)map.m_tmCurrent;

                foreach (object o in GameRunner.Press(Keys.Escape)) yield return o;
                // The Esc box is held in the state's mBox field and set back to null once it
                // closes.
                MessageBox box = GameRunner.Field<MessageBox>(state, "mBox");
                Assert.Equal("Exit now?", GameRunner.Field<string>(box, "m_strMessage"));
                float fTime = level.m_fLevelRunningTime;
                foreach (object o in WaitForInput(game)) yield return o;
                // The level clock does not move while the box is open.
                Assert.Equal(fTime, level.m_fLevelRunningTime);
                // No is chosen to begin with.
                foreach (object o in GameRunner.Choose(0)) yield return o;
                // After No, the box is gone and play goes on in the same state.
                Assert.Null(GameRunner.Field<MessageBox>(state, "mBox"));
                Assert.Same(state, game.CurrentState());
                foreach (object o in GameRunner.Wait(10)) yield return o;
                Assert.True(level.m_fLevelRunningTime > fTime);

                // The score is set directly, so its place in the table is known in advance.
                map.m_mHero.m_nScore = 4200;
                foreach (object o in GameRunner.Press(Keys.Escape)) yield return o;
                foreach (object o in WaitForInput(game)) yield return o;
                // One up from the preselected No lands on Yes.
                foreach (object o in GameRunner.Choose(1, Keys.Up)) yield return o;
                foreach (object o in GameRunner.WaitUntil(() => game.CurrentState() is GameStateMenu, "the menu", 10)) yield return o;
                HighScoreData data = game.highScores.highScoreData;
                // The defaults 5000, 4500, 4000 become 5000, 4500, 4200, 4000, with the new score
                // in third place.
                Assert.Equal(new[] { 5000, 4500, 4200, 4000 }, data.nScores.Take(4));
                Assert.Equal(game.strPlayerName, data.strNames[2]);
            }

            IEnumerable<object> NextRun(TelbemexGameClass game)
            {
                foreach (object o in GameRunner.StartToMenu(game)) yield return o;
                // Three down from Story Mode reaches the high-score view.
                foreach (object o in GameRunner.Choose(3)) yield return o;
                Assert.True(GameRunner.Field<bool>(game.CurrentState(), "bShowHighScore"));
                HighScoreData data = game.highScores.highScoreData;
                // The name saved in the table is the environment's user name.
                Assert.Equal(System.Environment.UserName, data.strNames[2]);
                // The defaults below 4000 are 100, so 100 follows the inserted score.
                Assert.Equal(new[] { 5000, 4500, 4200, 4000, 100 }, data.nScores.Take(5));
            }
        }

        // Job: game over, then Back to Menu.
        [Fact]
        public void LosingTheLastLifeBringsGameOverAndBackToMenuReturnsToTheMenu()
        {
            GameRunner.NewSaveFolder();
            RunGame(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in StartLevelOne(game)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                TelbemexCharacter hero = map.m_mHero;
                // One life left: the first death uses it up, and the second ends the game.
                hero.m_nLivesRemaining = 1;

                // A death with a life left costs the life and restarts the level.
                KillHero(map);
                // The wait allows for the death animation, since the map counts the death only
                // after it.
                foreach (object o in GameRunner.WaitUntil(() => hero.m_nLivesRemaining == 0, "a life lost", 300)) yield return o;
                Assert.Null(map.m_gameOverScreen);
                Assert.False(hero.m_bDead);
                // Restarting the level brings the hero back alive with full health.
                Assert.Equal(hero.m_nMaxHealth, hero.m_nHealth);

                KillHero(map);
                foreach (object o in GameRunner.WaitUntil(() => map.m_gameOverScreen != null, "the game-over screen", 300)) yield return o;
                foreach (object o in WaitForInput(game)) yield return o;
                // The first game-over button is Back to Menu.
                foreach (object o in GameRunner.Choose(0)) yield return o;
                foreach (object o in GameRunner.WaitUntil(() => game.CurrentState() is GameStateMenu, "the menu", 10)) yield return o;
            }
        }

        // Job: game over, then Back to Chapter Select.
        [Fact]
        public void GameOverBackToChapterSelectOpensTheChapterSelect()
        {
            GameRunner.NewSaveFolder();
            RunGame(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in StartLevelOne(game)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                GameState state = game.CurrentState();
                // No lives, so the first death goes straight to game over.
                map.m_mHero.m_nLivesRemaining = 0;
                KillHero(map);
                foreach (object o in GameRunner.WaitUntil(() => map.m_gameOverScreen != null, "the game-over screen", 300)) yield return o;
                foreach (object o in WaitForInput(game)) yield return o;
                // The second game-over button is Back to Chapter Select.
                foreach (object o in GameRunner.Choose(1)) yield return o;
                foreach (object o in GameRunner.WaitUntil(() => game.CurrentState() != state, "the next state", 10)) yield return o;
                GameStateGame next = Assert.IsType<GameStateGame>(game.CurrentState());
                // The new game state gets the back-to-chapter-select tag as its parameter and
                // opens the chapter select, not a map.
                Assert.Equal(GameConstants.BackToChapterSelectTag, next.strIncomingParams);
                Assert.NotNull(GameRunner.Field<ChapterSelectScreen>(next, "chpSelect"));
                Assert.Null(GameRunner.MapOf(game));
            }
        }

        // Job: survival in the full version.
        [Fact]
        public void SurvivalSendsWaveAfterWaveAndTheLastLifeEndsThroughThePostMortemAtTheMenu()
        {
            GameRunner.NewSaveFolder();
            // Survival is disabled in the trial, so this run uses the full version.
            RunGame(game => Script(game), bTrial: false);

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in GameRunner.StartToMenu(game)) yield return o;
                // Survival is the second menu button.
                foreach (object o in GameRunner.Choose(1)) yield return o;
                foreach (object o in GameRunner.SkipTo<SurvivalModeLogic>(game)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                TelbemexCharacter hero = map.m_mHero;
                // Survival runs outside any chapter, with no spare lives.
                Assert.Equal(0, map.m_nCurrentChapter);
                Assert.Equal(0, hero.m_nLivesRemaining);
                // The arena is one of the four chapter backgrounds; the test accepts any of them.
                Texture2D[] arenas = new[] { GameConstants.Level1Background, GameConstants.Level6Background, GameConstants.Level11Background, GameConstants.Level16Background }
                    .Select(s => game.Content.Load<Texture2D>(s)).ToArray();
                Assert.Contains(map.m_mapBackgroundSprite.Sprite, arenas);

                hero.MakeImmune(1000);
                // The opening wave stands alone: the first timed wave is six seconds off.
                foreach (object o in KeepPointsUnspent(map, 60)) yield return o;
                // Only the opening five enemies are present after these 60 yields.
                Assert.Equal(5, map.m_lstGameObjects.Count(g => g.m_nTeam != hero.m_nTeam));

                // Each cleared board brings the next wave; some enemies come in immune for a moment.
                List<GameObject> board = LivingEnemies(map);
                for (int nWave = 1; nWave <= 3; nWave++)
                {
                    // Immune enemies survive KillAllEnemies, so the kill is repeated until every
                    // enemy of the old board is dying or dead, up to 300 tries.
                    for (int i = 0; board.Any(g => !g.m_bDying && !g.m_bDead); i++)
                    {
                        Assert.True(i < 300, "the board cleared");
                        GameRunner.KillAllEnemies(map);
                        foreach (object o in KeepPointsUnspent(map, 1)) yield return o;
                    }
                    // A few yields let the next wave arrive before the new board is read.
                    foreach (object o in KeepPointsUnspent(map, 3)) yield return o;
                    board = LivingEnemies(map);
                    Assert.True(board.Count > 0, "wave " + nWave);
                }
                Assert.IsType<SurvivalModeLogic>(map.m_tmCurrent);

                // With no lives left, this single death ends the run.
                KillHero(map);
                for (int i = 0; map.m_gameOverScreen == null; i++)
                {
                    Assert.True(i < 300, "the end of the run");
                    foreach (object o in KeepPointsUnspent(map, 1)) yield return o;
                }
                // In survival, the game-over screen carries a post-mortem screen.
                Assert.NotNull(GameRunner.Field<LevelTransitionPostMortem>(map.m_gameOverScreen, "pmScreen"));
                // Enter is pressed each time input is on, until the post-mortem and game-over
                // screens give way to the menu; the loop is limited to 600 tries.
                for (int i = 0; !(game.CurrentState() is GameStateMenu); i++)
                {
                    Assert.True(i < 600, "the menu after the post-mortem");
                    if (game.GameInput.DisableInput)
                        yield return null;
                    else
                        foreach (object o in GameRunner.Press(Keys.Enter)) yield return o;
                }
            }
        }

        // A rule of the menu: Survival is disabled in the trial.
        [Fact]
        public void SurvivalCannotBeChosenInTheTrial()
        {
            GameRunner.NewSaveFolder();
            RunGame(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in GameRunner.StartToMenu(game)) yield return o;
                GameState menu = game.CurrentState();
                // Moving to Survival and pressing it does nothing in the trial.
                foreach (object o in GameRunner.Choose(1)) yield return o;
                foreach (object o in GameRunner.Wait(20)) yield return o;
                UIButton current = GameRunner.Field<UIButtonGroup>(menu, "uiMenuButtons").UiButtonCurrent;
                Assert.Equal("Survival", current.ButtonText);
                Assert.True(current.bDisabled);
                Assert.Same(menu, game.CurrentState());
                // The menu is still current and not done, so no new state was started.
                Assert.False(menu.IsDone);
            }
        }

        // Job: BUY NOW in the trial menu.
        [Fact]
        public void BuyNowShowsTheOfferAndReturnsToANewMenuStillInTrial()
        {
            GameRunner.NewSaveFolder();
            string strConsole = RunGame(game => Script(game));
            Assert.Contains(Offer, strConsole);

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in GameRunner.StartToMenu(game)) yield return o;
                GameState menu = game.CurrentState();
                UIButton[] buttons = GameRunner.Field<UIButtonGroup>(menu, "uiMenuButtons").arButtons;
                // The trial menu has seven buttons, with BUY NOW last; the full version has six.
                Assert.Equal(7, buttons.Length);
                Assert.Equal("BUY NOW", buttons[6].ButtonText);
                // Up from Story Mode wraps round to the last button.
                foreach (object o in GameRunner.Choose(1, Keys.Up)) yield return o;
                foreach (object o in GameRunner.WaitUntil(() => game.CurrentState() != menu, "the next state", 10)) yield return o;
                // The offer is followed by a new menu state, still in the trial and still showing
                // BUY NOW.
                Assert.IsType<GameStateMenu>(game.CurrentState());
                Assert.Contains(Offer, s_console.ToString());
                Assert.True(game.IsDemo());
                Assert.Equal("BUY NOW", GameRunner.Field<UIButtonGroup>(game.CurrentState(), "uiMenuButtons").arButtons.Last().ButtonText);
                Assert.False(game.bExitToTheMenu);

                // Bought while the menu shows, with Controls chosen: BUY NOW goes, the choice
                // moves to Story Mode, and A picks it.
                menu = game.CurrentState();
                foreach (object o in GameRunner.Wait(40)) yield return o;
                // Two downs from Story Mode select Controls, the third button.
                for (int i = 0; i < 2; i++)
                {
                    foreach (object o in GameRunner.Press(Keys.Down)) yield return o;
                    foreach (object o in GameRunner.Wait(12)) yield return o;
                }
                // Leaving trial mode while the menu shows removes BUY NOW from this same menu.
                Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode = false;
                foreach (object o in GameRunner.Wait(2)) yield return o;
                buttons = GameRunner.Field<UIButtonGroup>(menu, "uiMenuButtons").arButtons;
                Assert.Equal(6, buttons.Length);
                // Controls is no longer selected; the selection has moved back to Story Mode.
                Assert.False(GameRunner.Field<bool>(buttons[2], "bSelected"));
                foreach (object o in GameRunner.Press(Keys.Enter)) yield return o;
                foreach (object o in GameRunner.WaitUntil(() => game.CurrentState() is GameStateGame, "Story Mode", 10)) yield return o;
            }
        }

        // Job: Exit in the trial.
        [Fact]
        public void ExitInTheTrialShowsTheOfferThenEndsTheProgram()
        {
            GameRunner.NewSaveFolder();
            // Set only if the script runs to its end; a false value means the program ended during
            // the wait.
            bool bScriptRanOut = false;
            string strConsole = RunGame(game => Script(game));
            Assert.Contains(Offer, strConsole);
            Assert.False(bScriptRanOut);
            // After the program ends, the game has no current state.
            Assert.Null(Program.theGame.CurrentState());

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in GameRunner.StartToMenu(game)) yield return o;
                // Two up from Story Mode, past BUY NOW, lands on Exit.
                foreach (object o in GameRunner.Choose(2, Keys.Up)) yield return o;
                foreach (object o in GameRunner.Wait(120)) yield return o;
                bScriptRanOut = true;
            }
        }

        // A rule of Exit: the full version ends without the offer.
        [Fact]
        public void ExitInTheFullVersionEndsWithoutTheOffer()
        {
            GameRunner.NewSaveFolder();
            bool bScriptRanOut = false;
            string strConsole = RunGame(game => Script(game), bTrial: false);
            Assert.DoesNotContain(Offer, strConsole);
            Assert.False(bScriptRanOut);
            Assert.Null(Program.theGame.CurrentState());

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in GameRunner.StartToMenu(game)) yield return o;
                Assert.Equal(6, GameRunner.Field<UIButtonGroup>(game.CurrentState(), "uiMenuButtons").arButtons.Length);
                // With six buttons, one up from Story Mode wraps to Exit.
                foreach (object o in GameRunner.Choose(1, Keys.Up)) yield return o;
                foreach (object o in GameRunner.Wait(120)) yield return o;
                bScriptRanOut = true;
            }
        }

        // Job: the high-score table's rules, through the save and load of a running game.
        [Fact]
        public void NewScoresGoInTheirPlaceAndTheLastChapterOnlyMovesForward()
        {
            GameRunner.NewSaveFolder();
            RunGame(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in GameRunner.StartToMenu(game)) yield return o;
                HighScoreList table = game.highScores;
                // A tie goes above the score it ties with.
                table.SaveNewData("Tie", 4500, 3);
                // Lower than all ten: dropped; an earlier chapter does not move the progress back.
                table.SaveNewData("Low", 99, 1);
                // Each 300 goes above the earlier equal scores, so the later names come first. The
                // five inserts push five of the seven default 100s off the table.
                for (int i = 0; i < 5; i++)
                    table.SaveNewData("Mid" + i, 300, 2);
                // A tie with the tenth takes the tenth place.
                table.SaveNewData("Last", 100, 1);
                // Worked result: the defaults 5000, 4500, 4000 and seven 100s take Tie above the
                // 4500 and five 300s after 4000, which leaves one default 100. Last then replaces
                // that 100 in tenth place, and Low never enters.
                string[] names = { "Zeph", "Tie", "Mirel", "Torvin", "Mid4", "Mid3", "Mid2", "Mid1", "Mid0", "Last" };
                int[] scores = { 5000, 4500, 4500, 4000, 300, 300, 300, 300, 300, 100 };
                Assert.Equal(names, table.highScoreData.strNames);
                Assert.Equal(scores, table.highScoreData.nScores);
                // Chapter 3 stays, because the later chapter-1 and chapter-2 entries don't move
                // the progress back.
                Assert.Equal(3, table.highScoreData.LastChapterCompleted);

                // Update writes the table; a blank HighScoreData followed by LoadHighScoreList
                // must then give the same table back.
                table.Update();
                table.highScoreData = new HighScoreData();
                table.LoadHighScoreList();
                Assert.Equal(names, table.highScoreData.strNames);
                Assert.Equal(scores, table.highScoreData.nScores);
                Assert.Equal(3, table.highScoreData.LastChapterCompleted);
                // The yield break keeps Script an iterator even though it yields nothing after the
                // menu.
                yield break;
            }
        }
    }
}
