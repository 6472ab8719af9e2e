/*
 * Shows a chapter menu of four buttons, disabling later chapters from the saved last-completed
 * chapter and in the demo. It also draws a preview image for whichever chapter is highlighted. The
 * caller polls bDone and then reads strExitParam, which holds the pressed button's tag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Telbemex.UIElements;
using Telbemex.Core;

namespace Telbemex.GameStates.Screens
{
    class ChapterSelectScreen
    {
        private Texture2D m_backGroundTexture;
        private SpriteFont spFont;
        private UIButtonGroup m_buttonGroup;
        private SoundFXPlayer sndButtonSelected;
        private SoundFXPlayer sndButtonPressed;

        private Texture2D m_chp1SS;
        private Texture2D m_chp2SS;
        private Texture2D m_chp3SS;
        private Texture2D m_chp4SS;

        public Vector2 vSSPos;

        /// <summary>
        /// Stays null until a button is pressed.
        /// </summary>
        public string strExitParam;
        /// <summary>
        /// Once set, nothing here clears it.
        /// </summary>
        public bool bDone;

        public ChapterSelectScreen()
        {
            spFont = Program.theGame.Content.Load<SpriteFont>(GameConstants.HUDFont);
            m_backGroundTexture = Program.theGame.Content.Load<Texture2D>(GameConstants.ChapterSelectScreen);

            sndButtonSelected = new SoundFXPlayer(GameConstants.MenuButtonSelectedSound, true, 1);
            sndButtonPressed = new SoundFXPlayer(GameConstants.MenuButtonPressedSound, true, 1);

            // The buttons sit at x 233, starting at y 100 and stepping down 40 each, so they land
            // at y 100, 140, 180 and 220.
            Vector2 vPos = new Vector2(233f, 100);
            
            m_buttonGroup = new UIButtonGroup(4);

            // Chapter 1 is never disabled.
            UIButton chp1 = new UIButton("Chapter 1", spFont, vPos, sndButtonSelected, sndButtonPressed, GameConstants.Chapter1Tag);
            m_buttonGroup.AddButton(chp1);
            vPos.Y += 40;
            UIButton chp2 = new UIButton("Chapter 2", spFont, vPos, sndButtonSelected, sndButtonPressed, GameConstants.Chapter2Tag);
            // Chapter 2 opens once the saved LastChapterCompleted is at least 2.
            chp2.bDisabled = Program.theGame.highScores.highScoreData.LastChapterCompleted < 2;
            m_buttonGroup.AddButton(chp2);
            vPos.Y += 40;
            UIButton chp3 = new UIButton("Chapter 3", spFont, vPos, sndButtonSelected, sndButtonPressed, GameConstants.Chapter3Tag);
            // Chapters 3 and 4 need a LastChapterCompleted of at least 3 and 4, and stay disabled
            // in the demo whatever the save holds.
            chp3.bDisabled = Program.theGame.highScores.highScoreData.LastChapterCompleted < 3 || Program.theGame.IsDemo();
            m_buttonGroup.AddButton(chp3);
            vPos.Y += 40;
            UIButton chp4 = new UIButton("Chapter 4", spFont, vPos, sndButtonSelected, sndButtonPressed, GameConstants.Chapter4Tag);
            chp4.bDisabled = Program.theGame.highScores.highScoreData.LastChapterCompleted < 4 || Program.theGame.IsDemo();
            m_buttonGroup.AddButton(chp4);

            vSSPos = new Vector2(235f, 294f);
            m_chp1SS = Program.theGame.Content.Load<Texture2D>(GameConstants.Chp1SS);
            m_chp2SS = Program.theGame.Content.Load<Texture2D>(GameConstants.Chp2SS);
            m_chp3SS = Program.theGame.Content.Load<Texture2D>(GameConstants.Chp3SS);
            m_chp4SS = Program.theGame.Content.Load<Texture2D>(GameConstants.Chp4SS);

            // Menu input is turned off for half a second after the screen is built.
            Program.theGame.GameInput.DisableWithTimeout(0.5f);
        }

        public virtual void Update(GameTime gTime)
        {
            if (Program.theGame.GameInput.IsNextMenuButtonPressed(false) == true)
            {
                // Total game time is passed with the selection change.
                m_buttonGroup.SelectNext((float)(gTime.TotalGameTime.TotalSeconds));
            }
            if (Program.theGame.GameInput.IsPreviousMenuButtonPressed(false) == true)
            {
                m_buttonGroup.SelectPrevious((float)(gTime.TotalGameTime.TotalSeconds));
            }

            // The tag of the pressed button, such as Chapter2Tag, is what the caller reads to know
            // which chapter to start.
            if (m_buttonGroup.UiButtonCurrent.BPressed)
            {
                strExitParam = m_buttonGroup.UiButtonCurrent.StrTag;
                bDone = true;
            }

            // The group updates after the pressed check, so a press it registers in this call is
            // acted on by the next Update.
            m_buttonGroup.Update(gTime);
        }

        public virtual void Draw(SpriteBatch spBatch, GameTime gTime)
        {
            // The background is drawn first so the buttons and preview appear over it.
            spBatch.Draw(m_backGroundTexture, Vector2.Zero, Color.White);
            m_buttonGroup.Draw(gTime, spBatch);
            
            // The preview follows the highlighted button's tag, so moving the selection changes
            // the image at once. A tag matching none of the four shows no preview.
            if(m_buttonGroup.UiButtonCurrent.StrTag == GameConstants.Chapter1Tag)
            {
                spBatch.Draw(m_chp1SS, vSSPos, Color.White);
            }
            else if (m_buttonGroup.UiButtonCurrent.StrTag == GameConstants.Chapter2Tag)
            {
                spBatch.Draw(m_chp2SS, vSSPos, Color.White);
            }
            else if (m_buttonGroup.UiButtonCurrent.StrTag == GameConstants.Chapter3Tag)
            {
                spBatch.Draw(m_chp3SS, vSSPos, Color.White);
            }
            else if (m_buttonGroup.UiButtonCurrent.StrTag == GameConstants.Chapter4Tag)
            {
                spBatch.Draw(m_chp4SS, vSSPos, Color.White);
            }
        }
    }
}
