/*
 * Runs the main gameplay state, which either starts a map at once or first shows a chapter
 * selection screen. It then drives the map each frame until the map ends or the player confirms
 * quitting. Initialize picks the path from the incoming parameters. Run handles the exit dialog
 * first, which pauses map updates while it is open, and otherwise updates either the map or the
 * chapter screen. Draw renders whichever of these exist, and leaving through a map's end or a
 * confirmed quit saves the hero's score.
 */
using System.Linq;
using Telbemex.GameObjects;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Telbemex.UIElements;

namespace Telbemex.GameStates
{
    class GameStateGame : GameState
    {
        Texture2D txMenuBackground;
        SpriteBatch spriteBatch;

        //game
        GameMap m_theMap;
        bool bWantsToExit;
        MessageBox mBox;

        //screens
        Screens.ChapterSelectScreen chpSelect;

        public GameStateGame() : base(GAME_STATE.GS_GAME)
        { }

        public override void Initialize()
        {
            txMenuBackground = Program.theGame.Content.Load<Texture2D>(GameConstants.HeroSpriteSheet);
            spriteBatch = new SpriteBatch(Program.theGame.GraphicsDevice);

            // create new map
            if(strIncomingParams == null || strIncomingParams.Length == 0 || strIncomingParams == GameConstants.SurvivalMode)
            {
                m_theMap = new GameMap();

                if(strIncomingParams == GameConstants.SurvivalMode)
                    m_theMap.Initialize(0);
                else
                    m_theMap.Initialize(1);
            }
            else
            {
                //created from chapter continue
                chpSelect = new Screens.ChapterSelectScreen();
            }
        }

        public override void Run(GameTime gameTime)
        {
            // ESC (start) pauses the game, asks if they really want to exit
            if (Program.theGame.GameInput.IsExitKeyPressed())
            {
                bWantsToExit = true;
                mBox = new MessageBox("Exit now?");
            }

            if (bWantsToExit)
            {
                mBox.Update(gameTime);
                if (mBox.bDone)
                {
                    if (mBox.strExitParam == GameConstants.YesTag)
                    {
                        // No score is saved while the chapter screen is showing, because m_theMap
                        // is still null then.
                        if(chpSelect == null)
                            Program.theGame.highScores.SaveNewData(Program.theGame.strPlayerName,
                               m_theMap.m_mHero.m_nScore,
                               m_theMap.m_nCurrentChapter);

                        TransitionParams = GameConstants.BackToMenuTag;
                        IsDone = true;
                        UIElements.LevelUp.LevelUpScreen.bCreated = false;
                    }
                    else
                    {
                        mBox = null;
                    }
                    bWantsToExit = false;
                }
            }
            else if(chpSelect == null)
            {
                // udpate map
                m_theMap.Update(gameTime);
                // The map sets m_bOver, and its result string becomes this state's transition
                // parameter.
                if (m_theMap.m_bOver)
                {
                    TransitionParams = m_theMap.m_strOverResult;
                    Program.theGame.highScores.SaveNewData(Program.theGame.strPlayerName,
                        m_theMap.m_mHero.m_nScore,
                        m_theMap.m_nCurrentChapter);

                    IsDone = true;
                }
            }
            else
            {
                //running through unlocked chapters, chapter select scren
                chpSelect.Update(gameTime);
                if(chpSelect.bDone)
                {
                    //create the chapter to play
                    int nWhichChapter = 1;
                    switch(chpSelect.strExitParam)
                    {
                        case GameConstants.Chapter1Tag:
                            nWhichChapter = 1;
                            break;
                        case GameConstants.Chapter2Tag:
                            nWhichChapter = 2;
                            break;
                        case GameConstants.Chapter3Tag:
                            nWhichChapter = 3;
                            break;
                        case GameConstants.Chapter4Tag:
                            nWhichChapter = 4;
                            break;
                    }

                    chpSelect = null;
                    // A fresh map replaces the chapter screen, so from the next frame Run takes
                    // the map branch.
                    m_theMap = new GameMap();
                    m_theMap.Initialize(nWhichChapter);
                }
            }

            // update highscores effects, etc etc
            Program.theGame.highScores.Update();

        }

        public override void Draw(GameTime gameTime)
        {
            // start drawing
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // draw the map
            if (m_theMap != null)
                m_theMap.Draw(spriteBatch, gameTime);

            // chapter selection going on?
            if (chpSelect != null)
                chpSelect.Draw(spriteBatch, gameTime);

            // The dialog is drawn last in deferred mode, so it lands over the map and the chapter
            // screen. After a Yes it stays visible until the state ends, because mBox is not
            // cleared.
            if (mBox != null)
                mBox.Draw(spriteBatch, gameTime);

            // and that's that for this frame!
            spriteBatch.End();
        }

        public override void Shutdown()
        {
            spriteBatch.Dispose();
        }
    }
}
