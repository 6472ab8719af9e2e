/*
 * Controls screen: Initialize loads a background, a back-button texture and the HUD font, then
 * locks input for 0.5. Run ends the state when the exit key is pressed and pulses the alpha of the
 * back prompt. Draw shows the background with the pulsing "Back To Menu" prompt drawn over it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace Telbemex.GameStates
{
    class GameStateOptions : GameState
    {
        #region Background
        private Texture2D txBackground;
        private Texture2D txBackButton;
        SpriteBatch spriteBatch;
        private bool bUpDown;
        private Color buttonColor;
        private SpriteFont spFont;
        #endregion
        public GameStateOptions() : base(GAME_STATE.GS_OPTIONS) { }

        public override void Initialize()
        {
            txBackground = Program.theGame.Content.Load<Texture2D>(GameConstants.ControlsBackground);
            txBackButton = Program.theGame.Content.Load<Texture2D>(GameConstants.BackButtonBackground);
            spFont = Program.theGame.Content.Load<SpriteFont>(GameConstants.HUDFont);
            spriteBatch = new SpriteBatch(Program.theGame.GraphicsDevice);
            // The brief lock keeps the press that opened this screen from also counting as the
            // exit key.
            Program.theGame.GameInput.DisableWithTimeout(.5f);
            bUpDown = false;
            buttonColor = Color.White;


        }
        public override void Run(GameTime gameTime)
        {
            // IsDone is set without a TransitionParams value, so this state passes no tag to the
            // next step.
            if (Program.theGame.GameInput.IsExitKeyPressed())
            {
                IsDone = true;
            }

            // Alpha moves one step per Run call. It falls from 255 to 124 over 131 calls, then
            // climbs back to 255, is clamped, and turns again.
            if(bUpDown)
            {
                buttonColor.A+=1;
                if (buttonColor.A >= 255)
                {
                    buttonColor.A =255;
                    bUpDown=false;
                }
            }
            else
            {
                buttonColor.A-=1;
                if (buttonColor.A < 125)
                {
                    bUpDown = true;
                }
            }

        }
        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(txBackground, Vector2.Zero, Color.White);
            int nX = 75;
            int nY=400;
            Vector2 pos = new Vector2(nX, nY);
            // The button texture is drawn at (75, 400) and its label 30 pixels lower, both using
            // the pulsing color.
            spriteBatch.Draw(txBackButton, pos, buttonColor);
            pos.Y += 30;
            pos.X = nX;
            spriteBatch.DrawString(spFont, "Back To Menu", pos,buttonColor);

            spriteBatch.End();
        }
        public override void Shutdown()
        {

        }
    }
}
