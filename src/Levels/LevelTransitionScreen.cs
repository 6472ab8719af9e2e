/*
 * Shows a full-screen image with a pulsing continue button while the game is paused, until the
 * skip input is pressed or an optional time limit runs out. Initialize loads the background (if a
 * path is given) and the button texture, and disables game input with a 1.5-second timeout. Update
 * advances the timer, sets IsComplete, and ramps the button's alpha up and down; Draw paints the
 * background and then the button.
 */
using Telbemex.Core;
using Telbemex.GameObjects;
using Telbemex.Rendering;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Telbemex.Levels {
    class LevelTransitionScreen : TimeLineObject {
        private GameSprite m_spSprite;
        private string strSpritePath;

        private float m_fCurrentPlayTime;
        /// <summary>
        /// A value of -1 means no time limit; the screen then ends only on the skip input.
        /// </summary>
        private float m_fMaxPlayTime;

        private Texture2D txAButton;
        private Color cContinueColor;
        private bool bUpDown;

        private Vector2 vContinueButtonPosition;

        public LevelTransitionScreen(string strScreenPath, float fMaxPlayTime) {
            PauseGame = true;

            strSpritePath = strScreenPath;
            m_fCurrentPlayTime = 0;
            m_fMaxPlayTime = fMaxPlayTime;
        }

        public override void Initialize() {

            //Load background.
            if (strSpritePath != null && strSpritePath.Length != 0) {
                m_spSprite = new GameSprite(strSpritePath);
            }

            txAButton = Program.theGame.Content.Load<Texture2D>(GameConstants.XboxAButton);
            cContinueColor = Color.White;
            vContinueButtonPosition = new Vector2(450, 410);

            Program.theGame.GameInput.DisableWithTimeout(1.5f);

            base.Initialize();
        }

        public override void Update(GameTime gameTime) {

            m_fCurrentPlayTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

            //Check if the player has stopped the time line.
            if (Program.theGame.GameInput.IsSkipKeyPressed()) {
                IsComplete = true;
            }

            //Change the color of the continue button for a blinking effect.
            if (!bUpDown) {
                // Alpha falls by 1 per frame from 255 and flips direction when it drops below 150,
                // at 149 after 106 frames. It then climbs back to 255, where it is clamped and
                // flips again, so the byte never wraps.
                cContinueColor.A -= 1;
            }
            else {
                cContinueColor.A += 1;
            }

            if (cContinueColor.A < 150) {
                bUpDown = true;
            }
            else if (cContinueColor.A >= 255) {
                cContinueColor.A = 255;
                bUpDown = false;
            }


            //Check if the timeline has expired on its own.
            if (m_fMaxPlayTime != -1 && m_fCurrentPlayTime > m_fMaxPlayTime) {
                IsComplete = true;
            }
            
        }
        public override void Draw(SpriteBatch spBatch, GameTime gameTime) {
            if (m_spSprite != null) {
                m_spSprite.Draw(spBatch);
            }
            // The alpha from Update makes the button fade in and out.
            spBatch.Draw(txAButton, vContinueButtonPosition, cContinueColor);
        }
        public override void Destroy() {

        }

        public override void HandleEntityEvent(GameConstants.ENTITY_EVENT eEvent, GameObject gObj) {
        }


    }
}
