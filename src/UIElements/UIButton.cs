/*
 * A menu button that draws a translucent background box and its text, and reports a press for the
 * current frame. Select stores the selection and plays the select sound when selecting; Update
 * sets BPressed only on frames when the select input is down and the button is both selected and
 * enabled, playing the pressed sound then. Draw sizes the box from the measured text unless a
 * custom width is set.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Telbemex.Core;

namespace Telbemex.UIElements {
    public class UIButton {

        private string strButtonText;
        private string strTag;
        private SoundFXPlayer sndSelect;
        private SoundFXPlayer sndPressed;
        private SpriteFont txtFont;
        private Texture2D txButtonBackground;
        public bool bDisabled;
        private Vector2 vButtonPosition;
        private bool bSelected;
        private bool bPressed;
        /// <summary>
        /// Accumulated but never read.
        /// </summary>
        private float fLastDiff;

        /// <summary>
        /// 0 means size the box from the text; xTextOffset moves the box left without moving the
        /// text.
        /// </summary>
        public int xWidth;
        public int xTextOffset;
        

        public string StrTag {
            get { return strTag; }
            set { strTag = value; }
        }

        public string ButtonText {
            get { return strButtonText; }
            set { strButtonText = value; }
        }

        public bool BPressed {
            get { return bPressed; }
            set { bPressed = value; }
        }

        public UIButton(string strButtonText, SpriteFont buttonFont, Vector2 vPosition, SoundFXPlayer selectedSound, SoundFXPlayer pressedSound, string strTag) {
            this.ButtonText = strButtonText;
            this.txtFont = buttonFont;
            this.vButtonPosition = vPosition;
            this.StrTag = strTag;
            
            this.sndSelect = selectedSound;
            this.sndPressed = pressedSound;

            bPressed = false;
            fLastDiff = 0;

            // Every button loads the same background texture through the content manager.
            txButtonBackground = Program.theGame.Content.Load<Texture2D>("Sprites\\Menu\\button_background");
        }

        /// <summary>
        /// Selecting plays the select sound.
        /// </summary>
        public void Select(bool bSelected) {
            this.bSelected = bSelected;
            if (bSelected) {
                // The select sound player must be non-null whenever a button is selected.
                this.sndSelect.PlaySound();
            }
        }

        public void Update(GameTime gameTime) {
            fLastDiff += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            //Check if the user has pressed this button and if this button has been selected.
            if (Program.theGame.GameInput.IsSelectButtonPressed() && bSelected && !bDisabled) {
                sndPressed.PlaySound();
                bPressed = true;
            }
            else {
                // Cleared on every other frame, so BPressed only reflects the latest Update.
                bPressed = false;
            }
        }

        public void SetOffsets(int nWidth, int nTextOffset) {
            xWidth = nWidth;
            xTextOffset = nTextOffset;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch) {

            Vector2 bSize = txtFont.MeasureString(strButtonText);
            Color bgC = Color.White;
            if (bSelected) {
                // A selected button has a stronger background (alpha 200) than an unselected one
                // (alpha 75).
                bgC.A = 200;
            }
            else {
                bgC.A = 75;
            }

            //Set up custom widths/height
            if (xWidth != 0) {
                bSize.X = xWidth;
            }

            // Pads the box by 5 on each side: text measuring 80 by 20 at (100, 50) gives (95, 45,
            // 90, 30); with xWidth 120 and xTextOffset 10 it gives (85, 45, 130, 30).
            Rectangle btnRect = new Rectangle((int)vButtonPosition.X - (5 + xTextOffset), (int)vButtonPosition.Y - 5, (int)bSize.X + 10, (int)bSize.Y + 10);

            spriteBatch.Draw(txButtonBackground, btnRect, bgC);

            //Draw the text, highlighted if this button is selected.
            if (bSelected) {
                Color btnColor = Color.Blue;
                // Gray for a disabled button overrides both the selected blue and the unselected
                // light blue.
                if (bDisabled) {
                    btnColor = Color.Gray;
                }
                spriteBatch.DrawString(txtFont, strButtonText, vButtonPosition, btnColor);

            }
            else {
                Color btnColor = Color.LightBlue;
                if (bDisabled) {
                    btnColor = Color.Gray;
                }
                spriteBatch.DrawString(txtFont, strButtonText, vButtonPosition, btnColor);
            }
        }
    }
}
