using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telbemex.Tests
{
    public static class GameStateOfTheGame
    {
        /// <summary>
        /// The state the game runs now.
        /// </summary>
        public static GameState CurrentState(this TelbemexGameClass game)
        {
            return (GameState)typeof(TelbemexGameClass).GetField("currentState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        }
    }

    /// <summary>
    /// Runs the real game, with the controller stand-in, and steps a test script once a frame
    /// from inside the game loop. The script yields once for each frame it waits. It steps on
    /// Draw, between two updates, where a player's key presses arrive.
    /// </summary>
    public class GameRunner : DrawableGameComponent
    {

        /// <summary>
        /// The keys MonoGame reads as held down; the game's platform sets the list up.
        /// </summary>
        static List<Keys> s_keysDown
        {
            get
            {
                return (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            }
        }

        /// <summary>
        /// Every game run stays reachable: if the collector finalized an old, undisposed game,
        /// its window would go and X would end the test process.
        /// </summary>
        static readonly List<TelbemexGameClass> s_games = new List<TelbemexGameClass>();

        readonly IEnumerator<object> m_script;
        Exception m_failure;

        GameRunner(TelbemexGameClass game, Func<TelbemexGameClass, IEnumerable<object>> script)
            : base(game)
        {
            m_script = script(game).GetEnumerator();
        }

        /// <summary>
        /// A private field of the object, by name.
        /// </summary>
        public static T Field<T>(object obj, string strName)
        {
            return (T)obj.GetType().GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
        }

        /// <summary>
        /// A fresh save folder, so a test starts with nothing saved unless it writes there first.
        /// </summary>
        public static string NewSaveFolder()
        {
            string strFolder = Path.Combine(Path.GetTempPath(), "telbemex-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strFolder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", strFolder);
            return Path.Combine(strFolder, "Telbemex");
        }

        public static void Play(Func<TelbemexGameClass, IEnumerable<object>> script, bool bTrial = true)
        {
            Environment.SetEnvironmentVariable("TELBEMEX_VIRTUAL_PAD", "1");
            Guide.IsTrialMode = bTrial;
            // The level-up screen's flag is static: each game here starts as in a new process,
            // with no screen open.
            UIElements.LevelUp.LevelUpScreen.bCreated = false;
            // A game is never disposed here: MonoGame cannot start another one in the same
            // process after that. Only its controller stand-in is let go, even if the game threw.
            TelbemexGameClass game = new TelbemexGameClass();
            try
            {
                Program.theGame = game;
                s_games.Add(game);
                game.InactiveSleepTime = TimeSpan.Zero;
                GameRunner runner = new GameRunner(game, script);
                game.Components.Add(runner);
                game.Run();
                if (runner.m_failure != null)
                    ExceptionDispatchInfo.Capture(runner.m_failure).Throw();
            }
            finally
            {
                foreach (IGameComponent component in game.Components)
                {
                    if (component is VirtualGamePad)
                        ((VirtualGamePad)component).Dispose();
                }
                Guide.IsTrialMode = true;
                s_keysDown?.Clear();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            if (m_failure != null)
                return;
            try
            {
                if (!m_script.MoveNext())
                    Game.Exit();
            }
            catch (Exception e)
            {
                m_failure = e;
                Game.Exit();
            }
        }

        /// <summary>
        /// Holds the keys down for a few frames, then lets them go.
        /// </summary>
        public static IEnumerable<object> Press(params Keys[] keys)
        {
            s_keysDown.AddRange(keys);
            for (int i = 0; i < 4; i++)
                yield return null;
            foreach (Keys key in keys)
                s_keysDown.Remove(key);
            for (int i = 0; i < 2; i++)
                yield return null;
        }

        public static void Hold(Keys key, bool bDown)
        {
            s_keysDown.Remove(key);
            if (bDown)
                s_keysDown.Add(key);
        }

        public static IEnumerable<object> Wait(int nFrames)
        {
            for (int i = 0; i < nFrames; i++)
                yield return null;
        }

        /// <summary>
        /// Waits until the condition holds; fails the test after nMaxFrames.
        /// </summary>
        public static IEnumerable<object> WaitUntil(Func<bool> condition, string strWhat, int nMaxFrames = 600)
        {
            for (int i = 0; !condition(); i++)
            {
                if (i >= nMaxFrames)
                    throw new Xunit.Sdk.XunitException("Timed out waiting for: " + strWhat);
                yield return null;
            }
        }

        /// <summary>
        /// From the splash: A on the controller (Enter through the stand-in), then the menu.
        /// </summary>
        public static IEnumerable<object> StartToMenu(TelbemexGameClass game)
        {
            foreach (object o in WaitUntil(() => game.CurrentState() is GameStates.GameStateSplash, "the splash")) yield return o;
            foreach (object o in WaitUntil(() => game.GameInput.IsControllerConnected(), "the controller stand-in")) yield return o;
            foreach (object o in Press(Keys.Enter)) yield return o;
            foreach (object o in WaitUntil(() => game.CurrentState() is GameStates.GameStateMenu, "the menu")) yield return o;
            // The menu ignores input for half a second after it opens.
            foreach (object o in Wait(40)) yield return o;
        }

        /// <summary>
        /// Moves the selection of a menu n times (down, unless another key is given), slower than
        /// the button group's 0.15 s step, then presses Space.
        /// </summary>
        public static IEnumerable<object> Choose(int nDown, Keys key = Keys.Down)
        {
            for (int i = 0; i < nDown; i++)
            {
                foreach (object o in Press(key)) yield return o;
                foreach (object o in Wait(12)) yield return o;
            }
            foreach (object o in Press(Keys.Space)) yield return o;
        }

        /// <summary>
        /// From the menu, with the given progress: Story Mode, then the chapter select.
        /// </summary>
        public static IEnumerable<object> OpenChapterSelect(TelbemexGameClass game, int nLastChapterCompleted)
        {
            foreach (object o in StartToMenu(game)) yield return o;
            game.highScores.highScoreData.LastChapterCompleted = nLastChapterCompleted;
            foreach (object o in Press(Keys.Space)) yield return o;
            foreach (object o in WaitUntil(() => game.CurrentState() is GameStates.GameStateGame, "the chapter select")) yield return o;
            // The chapter select ignores input for half a second after it opens.
            foreach (object o in Wait(40)) yield return o;
        }

        /// <summary>
        /// From the menu, with the given progress, through the chapter select into chapter nChapter.
        /// </summary>
        public static IEnumerable<object> StartChapter(TelbemexGameClass game, int nLastChapterCompleted, int nChapter)
        {
            foreach (object o in OpenChapterSelect(game, nLastChapterCompleted)) yield return o;
            foreach (object o in Choose(nChapter - 1)) yield return o;
            foreach (object o in WaitUntil(() => MapOf(game) != null, "the chapter " + nChapter + " map")) yield return o;
        }

        /// <summary>
        /// Starting past chapter 1 hands the hero ability points, so the level-up screen opens
        /// over the chapter intro: puts them all into Weapons and presses Accept.
        /// </summary>
        public static IEnumerable<object> SpendStartingPoints(TelbemexGameClass game)
        {
            GameObjects.GameMap map = MapOf(game);
            foreach (object o in WaitUntil(() => map.m_lvlUpScreen != null, "the level-up screen")) yield return o;
            foreach (object o in WaitUntil(() => !game.GameInput.DisableInput, "the level-up screen to take input")) yield return o;
            int nPoints = map.m_mHero.m_abilities.nUnallocated;
            Assert.True(nPoints > 0);
            for (int i = 0; i < nPoints; i++)
                foreach (object o in Press(Keys.Space)) yield return o;
            for (int i = 0; i < 5; i++)
            {
                foreach (object o in Press(Keys.Down)) yield return o;
                foreach (object o in Wait(6)) yield return o;
            }
            foreach (object o in Press(Keys.Space)) yield return o;
            foreach (object o in WaitUntil(() => map.m_lvlUpScreen == null, "the level-up screen to close")) yield return o;
            Assert.Equal(nPoints, map.m_mHero.m_abilities.nWeapon);
        }

        /// <summary>
        /// The map that the running GameStateGame plays, or null.
        /// </summary>
        public static GameObjects.GameMap MapOf(TelbemexGameClass game)
        {
            if (!(game.CurrentState() is GameStates.GameStateGame))
                return null;
            return (GameObjects.GameMap)typeof(GameStates.GameStateGame)
                .GetField("m_theMap", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game.CurrentState());
        }

        /// <summary>
        /// Waits until the map runs a timeline object of type T, skipping the transition screens
        /// on the way with A.
        /// </summary>
        public static IEnumerable<object> SkipTo<T>(TelbemexGameClass game, int nMaxFrames = 1200)
        {
            for (int i = 0; !(MapOf(game) != null && MapOf(game).m_tmCurrent is T); i++)
            {
                if (i >= nMaxFrames)
                    throw new Xunit.Sdk.XunitException("Timed out waiting for " + typeof(T).Name);
                GameObjects.GameMap map = MapOf(game);
                if (map != null && (map.m_tmCurrent is Levels.LevelTransitionScreen || map.m_tmCurrent is Levels.TransitionScreens.LevelTransitionPostMortem)
                    && !game.GameInput.DisableInput)
                {
                    foreach (object o in Press(Keys.Enter)) yield return o;
                }
                else
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Kills every enemy on the map, as a bomb does, so the level counts them and moves on.
        /// </summary>
        public static void KillAllEnemies(GameObjects.GameMap map)
        {
            foreach (GameObjects.GameObject gObj in map.m_lstGameObjects.ToArray())
            {
                if (gObj.m_nTeam != map.m_mHero.m_nTeam && !gObj.m_bDying && !gObj.m_bDead)
                    gObj.ApplyEffectDamage(-100000, map.m_mHero);
            }
        }

        /// <summary>
        /// Kills the enemies wave after wave until the level completes, keeping the hero alive
        /// and the ability points unspent so no level-up screen stops the play.
        /// </summary>
        public static IEnumerable<object> ClearLevel(TelbemexGameClass game, int nMaxFrames = 3000)
        {
            GameObjects.GameMap map = MapOf(game);
            Core.TimeLineObject level = map.m_tmCurrent;
            for (int i = 0; map.m_tmCurrent == level; i++)
            {
                if (i >= nMaxFrames)
                    throw new Xunit.Sdk.XunitException("Timed out clearing " + level.GetType().Name);
                map.m_mHero.MakeImmune(10);
                if (i % 10 == 0)
                    KillAllEnemies(map);
                DropPoints(map);
                yield return null;
            }
        }

        /// <summary>
        /// Takes the hero's unspent ability points away, and the level-up screen with them if it
        /// is open already: with no points the map would never close it. When the game catches
        /// up with two updates in one frame, a point can open the screen before a test drops it.
        /// </summary>
        public static void DropPoints(GameObjects.GameMap map)
        {
            map.m_mHero.m_abilities.nUnallocated = 0;
            if (map.m_lvlUpScreen != null)
            {
                map.m_lvlUpScreen = null;
                UIElements.LevelUp.LevelUpScreen.bCreated = false;
            }
        }
    }
}
