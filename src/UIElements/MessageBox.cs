/*
 * Yes/No dialog. The constructor loads the font, background and sounds and builds a two-button
 * group. The owner then calls Update and Draw each frame and polls bDone; once a button is
 * pressed, strExitParam holds its tag, YesTag or NoTag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using Telbemex.Core;
using Telbemex.UIElements.HUD;
using Telbemex.Rendering;
using Telbemex.UIElements;
namespace Telbemex.UIElements
{
    public class MessageBox
    {
        Texture2D m_backGroundTexture;
        string m_strMessage;
        SpriteFont spFont;
        Vector2 m_vPosition;
        Vector2 m_vTextPosition;
        UIButtonGroup m_buttonGroup;

        SoundFXPlayer sndButtonSelected;
        SoundFXPlayer sndButtonPressed;

        //If we need a param.
        public string strExitParam;

        public bool bDone;

        public MessageBox(string strMessage)
        {
            m_strMessage = strMessage;
            spFont = Program.theGame.Content.Load<SpriteFont>(GameConstants.HUDFont);
            // Top-left of the box in screen pixels. Text and buttons are placed relative to it, so
            // the buttons sit at (223, 185) and (342, 185).
            m_vPosition = new Vector2(192, 100);
            m_vTextPosition = new Vector2(32, 26);
            m_backGroundTexture = Program.theGame.Content.Load<Texture2D>(GameConstants.MessageBoxBackground);

            sndButtonSelected = new SoundFXPlayer(GameConstants.MenuButtonSelectedSound, true, 1);
            sndButtonPressed = new SoundFXPlayer(GameConstants.MenuButtonPressedSound, true, 1);

            Vector2 buttonPos = new Vector2(31, 85);

            m_buttonGroup = new UIButtonGroup(2);
            UIButton button = new UIButton("Yes", spFont, m_vPosition + buttonPos, sndButtonSelected, sndButtonPressed, GameConstants.YesTag);
            m_buttonGroup.AddButton(button);

            buttonPos.X = 150;
            button = new UIButton("No", spFont, m_vPosition + buttonPos, sndButtonSelected, sndButtonPressed, GameConstants.NoTag);
            m_buttonGroup.AddButton(button);

            m_buttonGroup.SelectButton(1);

            //Delay input for half a sec
            Program.theGame.GameInput.DisableWithTimeout(0.5f);
            
        }

        public virtual void Update(GameTime gTime)
        {
            // Next only acts while Yes is current, and previous only while No is current, so focus
            // moves between the two buttons without wrapping.
            if (Program.theGame.GameInput.IsNextMenuButtonPressed(true) == true
                && m_buttonGroup.UiButtonCurrent.StrTag == GameConstants.YesTag)
            {
                m_buttonGroup.SelectNext((float)gTime.TotalGameTime.TotalSeconds);
            }

            if (Program.theGame.GameInput.IsPreviousMenuButtonPressed(true) == true
                && m_buttonGroup.UiButtonCurrent.StrTag == GameConstants.NoTag)
            {
                m_buttonGroup.SelectPrevious((float)gTime.TotalGameTime.TotalSeconds);
            }

            //Check for current button state
            if (m_buttonGroup.UiButtonCurrent.BPressed == true)
            {
                strExitParam = m_buttonGroup.UiButtonCurrent.StrTag;

                //Indicate we are done
                bDone = true;
            }

            m_buttonGroup.Update(gTime);
        }

        public virtual void Draw(SpriteBatch spBatch, GameTime gTime)
        {
            // Expects spBatch to have been begun by the caller; background, message and buttons
            // are drawn in that order.
            spBatch.Draw(m_backGroundTexture, m_vPosition, Color.White);
            spBatch.DrawString(spFont, m_strMessage, m_vPosition + m_vTextPosition, Color.White);
            m_buttonGroup.Draw(gTime, spBatch);
        }
    }


}
