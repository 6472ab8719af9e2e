/*
 * Runs the game as a chain of screens, one GameState at a time, starting with the splash. Each
 * frame Update reads input and runs the current state. When the state says it is done, Update
 * shuts it down and asks GetNextState which state follows, based on the state's type and its
 * transition tag. EnterState wires the new state to the game before it initializes. A null next
 * state leaves the game with no state, so Update and Draw only clear the screen and run the
 * components.
 */
using System;
using Telbemex.Core;
using Telbemex.GameStates;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Telbemex
{
    /// <summary>
    /// The game itself: runs one GameState at a time, starting on the splash, and moves to the
    /// next state when the current one is done.
    /// </summary>
    public class TelbemexGameClass : Game
    {
        public GraphicsDeviceManager graphics;
        public GameInput GameInput;
        /// <summary>
        /// One generator shared by the whole game, created once in the constructor.
        /// </summary>
        public Random m_gameRandomGen;
        public HighScoreList highScores;
        public StorageDevice storageDevice;
        public string strPlayerName;
        /// <summary>
        /// This flag and bExitToTheMenu are read elsewhere. bExitToTheMenu is a one-shot:
        /// GetNextState clears it the first time it turns an exit into a return to the menu.
        /// </summary>
        public bool bNoSaving;
        public bool bExitToTheMenu;
        /// <summary>
        /// Total game time in seconds, kept each frame.
        /// </summary>
        public float fCurrentTime;

        /// <summary>
        /// Null only after an exit has been chosen; Update and Draw both check for it.
        /// </summary>
        GameState currentState;

        public TelbemexGameClass()
        {
            graphics = new GraphicsDeviceManager(this);
            // The 640x480 back buffer has its centre at (320, 240), the point the hero respawns at
            // in the combat tests.
            graphics.PreferredBackBufferWidth = 640;
            graphics.PreferredBackBufferHeight = 480;
            Content.RootDirectory = "Content";

            GameInput = new GameInput();
            m_gameRandomGen = new Random();
            highScores = new HighScoreList();
            strPlayerName = "Default";
        }

        public bool IsDemo()
        {
            return Guide.IsTrialMode;
        }

        protected override void Initialize()
        {
            if (Environment.GetEnvironmentVariable("TELBEMEX_VIRTUAL_PAD") == "1")
            {
                // The component is added before base.Initialize, so it is initialized together
                // with the rest of the game.
                Components.Add(new VirtualGamePad(this));
            }

            base.Initialize();

            // The first state is entered only after base.Initialize, so the graphics device and
            // content are ready for its Initialize.
            EnterState(new GameStateSplash());
        }

        /// <summary>
        /// Runs the given state from now on; its incoming params are set already.
        /// </summary>
        void EnterState(GameState newState)
        {
            currentState = newState;
            currentState.TheGame = this;
            // Each state hands its finishing tag to this callback; Update calls it only after
            // Shutdown.
            currentState.TransitionToNextState = GetNextState;
            // Runs last, once TheGame and the callback are set, because a state may use both from
            // its first frame.
            currentState.Initialize();
        }

        /// <summary>
        /// Picks the state that follows the one that has just finished, from its transition tag.
        /// </summary>
        GameState GetNextState(string strTransParams)
        {
            // The splash and the options screen always lead to the menu, whatever tag they finish
            // with, so this check comes before any tag is read.
            if (currentState is GameStateSplash || currentState is GameStateOptions)
            {
                return new GameStateMenu();
            }

            if (strTransParams == GameConstants.TransitionToGameTag)
            {
                // Until chapter 2 is reached, story mode starts a plain game with no params, which
                // goes straight into chapter 1. From then on the tag is passed in, and the
                // chapter-select tests show the game then opening its chapter select.
                if (highScores.highScoreData.LastChapterCompleted < 2)
                {
                    return new GameStateGame();
                }
                return NewStateWithParams(new GameStateGame(), strTransParams);
            }

            if (strTransParams == GameConstants.SurvivalMode || strTransParams == GameConstants.BackToChapterSelectTag)
            {
                return NewStateWithParams(new GameStateGame(), strTransParams);
            }

            if (strTransParams == GameConstants.TransitionToOptionsTag)
            {
                return new GameStateOptions();
            }

            if (strTransParams == GameConstants.TransitionToExitTag)
            {
                if (IsDemo())
                {
                    // In a trial, the marketplace is shown before the exit or the return to the
                    // menu below.
                    Guide.ShowMarketplace(GameInput.currentPlayerIndex);
                }

                if (bExitToTheMenu)
                {
                    bExitToTheMenu = false;
                    return new GameStateMenu();
                }

                // Exit is requested and null is returned, so Update drops the finished state and
                // runs none after it.
                Exit();
                return null;
            }

            // "backtomenu", "" or none: a game left, lost or won
            return new GameStateMenu();
        }

        GameState NewStateWithParams(GameState newState, string strParams)
        {
            // Set before EnterState, so the new state's Initialize already sees its params.
            newState.strIncomingParams = strParams;
            return newState;
        }

        protected override void Update(GameTime gameTime)
        {
            // Stored as seconds in a float, read from the total game time, not the frame's elapsed
            // time.
            fCurrentTime = (float)gameTime.TotalGameTime.TotalSeconds;

            GameInput.Update(gameTime);

            if (currentState != null)
            {
                currentState.Run(gameTime);

                if (currentState.IsDone)
                {
                    currentState.Shutdown();
                    // Shutdown comes first, so the old state is released before the next one is
                    // built and initialized.
                    GameState nextState = currentState.TransitionToNextState(currentState.TransitionParams);
                    if (nextState != null)
                    {
                        EnterState(nextState);
                    }
                    else
                    {
                        currentState = null;
                    }
                }
            }

            base.Update(gameTime);

            // Runs last, after the state and every component have had this frame's input.
            GameInput.PostUpdate();
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            if (currentState != null)
            {
                currentState.Draw(gameTime);
            }

            base.Draw(gameTime);
        }
    }
}
