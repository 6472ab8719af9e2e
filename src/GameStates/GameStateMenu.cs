/*
 * Main menu screen. Initialize stops any playing song, loads textures, fonts and sounds, starts
 * the menu music and builds a vertical button group. Run moves the selection, opens or closes the
 * high score and credits overlays, and on any other press stores the button's tag in
 * TransitionParams and sets IsDone. Draw shows the background and then one of three views: the
 * credits panel, the high score table or the buttons. Over either overlay it also draws a pulsing
 * "Back To Menu" prompt, whose alpha Run updates each call.
 */
using Telbemex.Core;
using Telbemex.UIElements;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Telbemex.GameStates
{
	public class GameStateMenu : GameState
	{
		private Texture2D txMenuBackground;
		private Vector2 vBackgroundPosition;
		private Texture2D txBackButton;
		/// <summary>
		/// bShowHighScore and bShowCredits each swap the button list for an overlay, and Run only
		/// sets one of them at a time.
		/// </summary>
		private bool bShowHighScore;
		private bool bShowCredits;
		SpriteBatch spriteBatch;
		private Song sgMenuMusic;
		private SpriteFont sMenuItemFont;
        private SpriteFont spFont;
		private UIButtonGroup uiMenuButtons;
        private Texture2D txCreditsBackground;
        private SoundFXPlayer sndButtonSelected;
        private SoundFXPlayer sndButtonPressed;
        private Color buttonColor;
        /// <summary>
        /// Direction of the alpha pulse: true while buttonColor.A rises, false while it falls.
        /// </summary>
        private bool bUpDown;
        /// <summary>
        /// Records whether the BUY NOW button was added, so Run can notice when demo mode ends and
        /// remove it.
        /// </summary>
        private bool bStartedInDemoMode;

		public GameStateMenu() : base(GAME_STATE.GS_MENU) { }

		public override void Initialize()
		{
			MediaPlayer.Stop();
			txMenuBackground = Program.theGame.Content.Load<Texture2D>(GameConstants.MenuBackground);
			sgMenuMusic = Program.theGame.Content.Load<Song>(GameConstants.MenuScreenMusic);
            sndButtonSelected = new SoundFXPlayer(GameConstants.MenuButtonSelectedSound, true, 1);
            sndButtonPressed = new SoundFXPlayer(GameConstants.MenuButtonPressedSound, true, 1);
			spriteBatch = new SpriteBatch(Program.theGame.GraphicsDevice);
			txBackButton = Program.theGame.Content.Load<Texture2D>(GameConstants.BackButtonBackground);
            txCreditsBackground = Program.theGame.Content.Load<Texture2D>(GameConstants.HighScoreBackground);
			vBackgroundPosition = new Vector2(0, 0);
			MediaPlayer.Play(sgMenuMusic);
			MediaPlayer.Volume = 1.0f;
			sMenuItemFont = Program.theGame.Content.Load<SpriteFont>(GameConstants.MenuFont);
			spFont = Program.theGame.Content.Load<SpriteFont>(GameConstants.HUDFont);
			// Demo mode needs one extra slot in the group for the BUY NOW button added at the end.
			int nMenuItems = GameConstants.MenuButtonCount;
            if (Program.theGame.IsDemo())
            {
                nMenuItems++;
            }
			uiMenuButtons = new UIButtonGroup(nMenuItems);
			//lets create a button vert menu
			float fWidth = Program.theGame.graphics.GraphicsDevice.Viewport.Width / 2f - 100;
			float fHeight = GameConstants.MenuButtonStartingHeight;
            // Every button gets the same offsets so the column stays aligned.
            int nButtonWidth = 275;
            int nTextOffset = 30;
            // The last argument is the tag that Run copies into TransitionParams when this button
            // is pressed.
            UIButton button = new UIButton("Story Mode", sMenuItemFont, new Vector2(fWidth, fHeight), sndButtonSelected, sndButtonPressed, GameConstants.TransitionToGameTag);
            button.SetOffsets(nButtonWidth, nTextOffset);
			uiMenuButtons.AddButton(button);
			fHeight += GameConstants.MenuButtonHeightSpacing;
            button = new UIButton("Survival", sMenuItemFont, new Vector2(fWidth, fHeight), sndButtonSelected, sndButtonPressed, GameConstants.SurvivalMode);
            // Survival is disabled in demo mode. It is the second button added, which is why Run
            // re-enables it through index 1, so the order in which buttons are added matters.
            button.bDisabled = Program.theGame.IsDemo();
            button.SetOffsets(nButtonWidth, nTextOffset);
			uiMenuButtons.AddButton(button);
			fHeight += GameConstants.MenuButtonHeightSpacing;
			button = new UIButton("Controls", sMenuItemFont, new Vector2(fWidth, fHeight), sndButtonSelected, sndButtonPressed, GameConstants.TransitionToOptionsTag);
            button.SetOffsets(nButtonWidth, nTextOffset);
			uiMenuButtons.AddButton(button);
			fHeight += GameConstants.MenuButtonHeightSpacing;
            button = new UIButton("High Scores", sMenuItemFont, new Vector2(fWidth, fHeight), sndButtonSelected, sndButtonPressed, GameConstants.HighScoresTag);
            button.SetOffsets(nButtonWidth, nTextOffset);
			uiMenuButtons.AddButton(button);
			fHeight += GameConstants.MenuButtonHeightSpacing;
			button = new UIButton("Credits", sMenuItemFont, new Vector2(fWidth, fHeight), sndButtonSelected, sndButtonPressed, GameConstants.CreditsTag);
            button.SetOffsets(nButtonWidth, nTextOffset);
			uiMenuButtons.AddButton(button);
			fHeight += GameConstants.MenuButtonHeightSpacing;
			button = new UIButton("Exit", sMenuItemFont, new Vector2(fWidth, fHeight), sndButtonSelected, sndButtonPressed, GameConstants.TransitionToExitTag);
            button.SetOffsets(nButtonWidth, nTextOffset);
			uiMenuButtons.AddButton(button);
            bStartedInDemoMode = Program.theGame.IsDemo();
            if (Program.theGame.IsDemo())
            {
                fHeight += GameConstants.MenuButtonHeightSpacing;
                button = new UIButton("BUY NOW", sMenuItemFont, new Vector2(fWidth, fHeight), sndButtonSelected, sndButtonPressed, GameConstants.TransitionToPurchase);
                button.SetOffsets(nButtonWidth, nTextOffset);
                uiMenuButtons.AddButton(button);
            }
            // Input is locked for 0.5 so a press still held from the previous screen is not read
            // as a menu choice.
            Program.theGame.GameInput.DisableWithTimeout(.5f);
            buttonColor = Color.White;
        }
        public override void Run(GameTime gameTime)
        {
            // If the game was a demo when the menu was built but is not one now, this drops BUY
            // NOW (the last button added) and enables Survival. Clearing the flag makes this
            // happen only once.
            if (!Program.theGame.IsDemo()&&bStartedInDemoMode)
            {
                uiMenuButtons.RemoveLastButton();
                uiMenuButtons.arButtons[1].bDisabled = false;
                bStartedInDemoMode = false;
            }

            // While an overlay is showing, the exit key closes it and locks input again, so that
            // same press does not also act on the buttons.
            if (Program.theGame.GameInput.IsExitKeyPressed() && (bShowCredits || bShowHighScore))
            {
                bShowHighScore = false;
                bShowCredits = false;
                Program.theGame.GameInput.DisableWithTimeout(.5f);
            }
            else if (!bShowCredits && !bShowHighScore)
            {
                // Selection moves and the button group updates only when no overlay is showing.
                if (Program.theGame.GameInput.IsNextMenuButtonPressed(false))
                {
                    uiMenuButtons.SelectNext((float)gameTime.TotalGameTime.TotalSeconds);
                }
                if (Program.theGame.GameInput.IsPreviousMenuButtonPressed(false))
                {
                    uiMenuButtons.SelectPrevious((float)gameTime.TotalGameTime.TotalSeconds);
                }
                uiMenuButtons.Update(gameTime);
            }
            // This check runs even while an overlay is up. The overlay branches below clear
            // BPressed, so a single press opens its overlay only once.
            if (uiMenuButtons.UiButtonCurrent.BPressed)
            {
                TransitionParams = uiMenuButtons.UiButtonCurrent.StrTag;
                // BUY NOW sets the game's bExitToTheMenu flag and rewrites the tag to the exit
                // tag. That tag matches neither overlay test, so it reaches the else branch and
                // ends the state.
                if (TransitionParams == GameConstants.TransitionToPurchase)
                {
                    Program.theGame.bExitToTheMenu = true;
                    TransitionParams = GameConstants.TransitionToExitTag;
                }
                if (TransitionParams == GameConstants.HighScoresTag)
                {
                    bShowHighScore = true;
                    Program.theGame.GameInput.DisableWithTimeout(.5f);
                    // Clearing the press keeps the menu state running behind the overlay instead
                    // of finishing.
                    uiMenuButtons.UiButtonCurrent.BPressed = false;
                }
                else if (TransitionParams == GameConstants.CreditsTag)
                {
                    bShowCredits = true;
                    Program.theGame.GameInput.DisableWithTimeout(.5f);
                    uiMenuButtons.UiButtonCurrent.BPressed = false;
                }
                else
                {
                    // Any other tag (story, survival, controls, exit) ends the menu, and
                    // TransitionParams still holds that tag.
                    IsDone = true;
                }
            }
            #region OtherButtons
            // The back prompt's alpha pulses by one step per Run call. Starting at 255 and
            // falling, it reaches 124 after 131 calls, then flips and climbs back to 255 over
            // another 131 calls, where it is clamped and turns again.
            if (bUpDown)
            {
                buttonColor.A += 1;
                if (buttonColor.A >= 255)
                {
                    buttonColor.A = 255;
                    bUpDown = false;
                }
            }
            else
            {
                buttonColor.A -= 1;
                if (buttonColor.A < 125)
                {
                    bUpDown = true;
                }
            }
            #endregion
        }
		public override void Draw(GameTime gameTime)
		{
			// NonPremultiplied blending lets the alpha in buttonColor and in the credits panel
			// tint fade those sprites.
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
			spriteBatch.Draw(txMenuBackground, vBackgroundPosition, Color.White);
			if (bShowCredits)
			{
                Color colorTmp = Color.White;
                // An alpha of 200 draws the credits panel slightly see-through over the menu
                // background.
                colorTmp.A = 200;
                int nX = 75;
                int nY = 100;
                // The panel sits 25 pixels left of and 75 pixels above the credits' starting
                // point, at (50, 25).
                spriteBatch.Draw(txCreditsBackground, new Vector2(nX-25, nY-75), colorTmp);
                nX = 175;
				// Headings are drawn at 0.75 scale and names at 0.5. Lines within a group are 30
				// pixels apart and groups are 45 pixels apart.
				spriteBatch.DrawString(sMenuItemFont, "Coding:", new Vector2(nX, nY), Color.Thistle, 0.0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0.5f);
                nY += 30;
                spriteBatch.DrawString(sMenuItemFont, "Alex R. Morgan", new Vector2(nX, nY), Color.Thistle, 0.0f, Vector2.Zero, 0.50f, SpriteEffects.None, 0.5f);
				nY += 45;
                spriteBatch.DrawString(sMenuItemFont, "Art:", new Vector2(nX, nY), Color.Thistle, 0.0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0.5f);
                nY += 30;
                spriteBatch.DrawString(sMenuItemFont, "Sam Whitfield", new Vector2(nX, nY), Color.Thistle, 0.0f, Vector2.Zero, 0.50f, SpriteEffects.None, 0.5f);
                nY += 45;
                spriteBatch.DrawString(sMenuItemFont, "Testing:", new Vector2(nX, nY), Color.Thistle, 0.0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0.5f);
                nY += 30;
                spriteBatch.DrawString(sMenuItemFont, "Jamie Morgan", new Vector2(nX, nY), Color.Thistle, 0.0f, Vector2.Zero, 0.50f, SpriteEffects.None, 0.5f);
                nY += 30;
                spriteBatch.DrawString(sMenuItemFont, "Chris Lanford", new Vector2(nX, nY), Color.Thistle, 0.0f, Vector2.Zero, 0.50f, SpriteEffects.None, 0.5f);
			}
            else if (bShowHighScore)
            {
                // The high score table draws itself with the menu font into the batch that is
                // already open.
                Program.theGame.highScores.DrawHighScoreData(spriteBatch, sMenuItemFont);
            }
			else
				uiMenuButtons.Draw(gameTime, spriteBatch);

			if (bShowCredits || bShowHighScore)
			{
                // The back prompt shows under either overlay, with its label drawn 30 pixels below
                // the button texture.
                Vector2 pos = new Vector2(128, 340);
				spriteBatch.Draw(txBackButton, pos, buttonColor);
                pos.Y += 30;
                pos.X = 128;
				spriteBatch.DrawString(spFont, "Back To Menu", pos, buttonColor);
			}
			spriteBatch.End();
		}
		/// <summary>
		/// Nothing is released here; the content and the SpriteBatch stay as they were.
		/// </summary>
		public override void Shutdown()
		{
		}
	}
}
