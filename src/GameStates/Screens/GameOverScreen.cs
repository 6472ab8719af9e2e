/*
 * Shows the end-of-game screen in one of two forms, chosen by the chapter number. Chapter 0 wraps
 * a post-mortem transition screen built from the map, and any other chapter shows a splash with
 * buttons for returning to the menu or to chapter select. Update and Draw branch on the same
 * number. The owner polls bDone and strExitParam to learn where to go next.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Telbemex.UIElements;

namespace Telbemex.GameStates.Screens
{
    public class GameOverScreen
    {
        Texture2D m_backGroundTexture;
        SpriteFont spFont;

        UIButtonGroup m_buttonGroup;

        Core.SoundFXPlayer sndButtonSelected;
        Core.SoundFXPlayer sndButtonPressed;
        Levels.TransitionScreens.LevelTransitionPostMortem pmScreen;

        //params
        public int m_nChap;

        //exit stuff
        public string strExitParam;
        /// <summary>
        /// Nothing here clears this flag once it is set.
        /// </summary>
        public bool bDone;

        public GameOverScreen(int nChap, GameObjects.GameMap tMap)
        {
            m_nChap = nChap;

            // In chapter 0 only pmScreen is created, so the font, textures, sounds and buttons
            // stay null and are used only by the other branch.
            if(m_nChap == 0)
            {
                //create post-mortem screen
                pmScreen = new Levels.TransitionScreens.LevelTransitionPostMortem(
                    GameConstants.LevelTransitionScreenPM,
                    tMap,
                    "", "");
                pmScreen.Initialize();
            }
            else
            {
                //screen manual inits
                spFont = Program.theGame.Content.Load<SpriteFont>(GameConstants.HUDFont);
                m_backGroundTexture = Program.theGame.Content.Load<Texture2D>(GameConstants.GameOverScreen);
                
                sndButtonSelected = new Core.SoundFXPlayer(GameConstants.MenuButtonSelectedSound, true, 1);
                sndButtonPressed = new Core.SoundFXPlayer( GameConstants.MenuButtonPressedSound, true, 1 );

                Vector2 vPos = new Vector2(233, 324);
                m_buttonGroup = new UIButtonGroup(2);

                UIButton btn = new UIButton("Back to Menu", spFont, vPos, 
                    sndButtonSelected, sndButtonPressed, GameConstants.BackToMenuTag);
                m_buttonGroup.AddButton(btn);

                // The second button sits 40 pixels below and 60 to the left of the first, at (173,
                // 364).
                vPos.Y += 40;
                vPos.X -= 60;
                btn = new UIButton("Back to Chapter Select", spFont, vPos, 
                    sndButtonSelected, sndButtonPressed, GameConstants.BackToChapterSelectTag);
                m_buttonGroup.AddButton(btn);
            }

            Program.theGame.GameInput.DisableWithTimeout(0.5f);
        }

        public virtual void Update(GameTime gTime)
        {
            if(m_nChap == 0)
            {
                pmScreen.Update(gTime);
                // The post-mortem path exits to the menu in every case.
                if(pmScreen.IsComplete)
                {
                    //exit
                    bDone = true;

                    strExitParam = GameConstants.BackToMenuTag;
                }
            }
            else
            {
                // do the menu buttons
                if (Program.theGame.GameInput.IsNextMenuButtonPressed(false))
                    m_buttonGroup.SelectNext((float)gTime.TotalGameTime.TotalSeconds);

                // Next and previous are checked separately, so both can fire in the same frame.
                if (Program.theGame.GameInput.IsPreviousMenuButtonPressed(false))
                    m_buttonGroup.SelectPrevious((float)gTime.TotalGameTime.TotalSeconds);

                // The pressed flag is read before m_buttonGroup.Update runs, so it reflects the
                // previous frame's update. The chosen button's tag becomes the exit parameter.
                if (m_buttonGroup.UiButtonCurrent.BPressed)
                {
                    strExitParam = m_buttonGroup.UiButtonCurrent.StrTag;
                    bDone = true;
                }
                m_buttonGroup.Update(gTime);
            }
        }

        public virtual void Draw(SpriteBatch spBatch, GameTime gTime)
        {
            if(m_nChap == 0)
                pmScreen.Draw(spBatch, gTime);
            else
            {
                //background is the game over splash
                spBatch.Draw(m_backGroundTexture, Vector2.Zero, Color.White);

                m_buttonGroup.Draw(gTime, spBatch);
            }
        }
    }
}
