/*
 * Shows a Yes/No purchase prompt. On Yes, it opens the marketplace for the current player,
 * provided that gamer is signed in with purchase privileges. Without them, the screen switches to
 * a login mode: it draws a sign-in picture, offers the sign-in guide on select, and returns to the
 * prompt on B. The owner polls bDone and reads strExitParam, which carries the pressed button's
 * tag. Update does nothing while the system guide is open.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Telbemex.Core;
using Telbemex.UIElements;

namespace Telbemex.GameStates.Screens
{
    class PurchaseScreen
    {
        Texture2D m_backGroundTexture;
        Texture2D m_mustSignInTexture;
        SpriteFont spFont;

        // couple buttons, the presser and the tone
        UIButtonGroup m_buttonGroup;
        SoundFXPlayer sndButtonSelected;
        SoundFXPlayer sndButtonPressed;

        // available for any menu change
        public string strExitParam;
        public bool bDone;
        public bool bRequireLogin;



        #region Constructors

        public PurchaseScreen()
        {
            spFont = Program.theGame.Content.Load<SpriteFont>(GameConstants.HUDFont); 
            m_backGroundTexture = Program.theGame.Content.Load<Texture2D>
                                                    (GameConstants.PurchaseScreen);

            m_mustSignInTexture = Program.theGame.Content.Load<Texture2D>
                                                           (GameConstants.MSIScreen);
            sndButtonSelected = new SoundFXPlayer(GameConstants.MenuButtonSelectedSound,
                                                  true, 1);
            sndButtonPressed = new SoundFXPlayer(GameConstants.MenuButtonPressedSound,
                                                  true, 1);

            // Two buttons are stacked 40 pixels apart: Yes at (275, 324) and No at (275, 364). The
            // group is sized for exactly these two.
            Vector2 bposition = new Vector2(275, 324);
            m_buttonGroup = new UIButtonGroup(2);
            UIButton btnConfTo1 = new UIButton("Yes", spFont, bposition,
                                     sndButtonSelected, sndButtonPressed, GameConstants.YesTag);
            m_buttonGroup.AddButton(btnConfTo1);

            bposition.Y += 40;
            btnConfTo1 = new UIButton("No", spFont, bposition,
                                 sndButtonSelected, sndButtonPressed, GameConstants.NoTag);
            m_buttonGroup.AddButton(btnConfTo1);
            // Locks input for 0.2 s as the screen opens, so a press still held from the previous
            // screen is not read here.
            Program.theGame.GameInput.DisableWithTimeout(0.2f);
        }

        #endregion

        #region update method and draw method
        public virtual void Update(GameTime gTime)
        {
            // While the guide overlay is visible or the screen has finished, nothing is read or
            // changed.
            if (bDone == true || Guide.IsVisible == true)
            {
                return;
            }

            if (bRequireLogin)
            {
                // A null entry means nobody is signed in at this index. The check repeats every
                // frame, so signing in by any route opens the marketplace and ends the screen with
                // YesTag.
                SignedInGamer sign = Gamer.SignedInGamers[Program.theGame.GameInput.currentPlayerIndex];
                if (sign != null && sign.Privileges.AllowPurchaseContent == true)
                {
                    Guide.ShowMarketplace((PlayerIndex)Program.theGame.GameInput.currentPlayerIndex);
                    bRequireLogin = false;
                    bDone = true;
                    strExitParam = GameConstants.YesTag;
                }
                else
                {
                    if (Program.theGame.GameInput.IsSelectButtonPressed())
                    {
                        // Any exception from the sign-in path is swallowed and login mode stays
                        // on, so the player can press select again.
                        try
                        {
                            Guide.ShowSignIn(1, true);
                            sign = Gamer.SignedInGamers[Program.theGame.GameInput.currentPlayerIndex];
                            if (sign.Privileges.AllowPurchaseContent == true)
                            {
                                Guide.ShowMarketplace((PlayerIndex)Program.theGame.GameInput.currentPlayerIndex);
                                bRequireLogin = false;
                                bDone = true;
                            }
                            else
                            {
                                bRequireLogin = true;
                            }
                        }
                        catch (Exception e) { }
                    }
                    else if (Program.theGame.GameInput.IsBPressed())
                    {
                        // B leaves login mode and returns to the Yes/No prompt, with a 0.2 s input
                        // lockout.
                        bRequireLogin = false;
                        Program.theGame.GameInput.DisableWithTimeout(0.2f);
                    }
                }
                return; // Dont update the rest....
            }

            // next up button
            if (Program.theGame.GameInput.IsNextMenuButtonPressed(false))
            {
                m_buttonGroup.SelectNext((float)gTime.TotalGameTime.TotalSeconds);
            }

            // previous down button
            if (Program.theGame.GameInput.IsPreviousMenuButtonPressed(false))
            {
                m_buttonGroup.SelectPrevious((float)gTime.TotalGameTime.TotalSeconds);
            }

            // any button pressed
            SignedInGamer sgn;
            // BPressed reflects the group's previous update, because m_buttonGroup.Update runs at
            // the end of this method.
            if (m_buttonGroup.UiButtonCurrent.BPressed)
            {
                strExitParam = m_buttonGroup.UiButtonCurrent.StrTag;
                if (strExitParam == GameConstants.YesTag &&
                    !Guide.IsVisible)
                {
                    // With purchase privileges the marketplace opens and the screen ends below.
                    // Otherwise login mode starts, input is locked briefly, and bDone stays false.
                    sgn = Gamer.SignedInGamers[Program.theGame.GameInput.currentPlayerIndex];
                    if (sgn != null && sgn.Privileges.AllowPurchaseContent == true)
                    {
                        Guide.ShowMarketplace((PlayerIndex)Program.theGame.GameInput.currentPlayerIndex);
                    }
                    else
                    {
                        bRequireLogin = true;
                        Program.theGame.GameInput.DisableWithTimeout(0.2f);
                    }
                }

                // No always ends the screen. Yes ends it unless login mode was just entered.
                if (!bRequireLogin)
                {
                    bDone = true;
                }
            }

            m_buttonGroup.Update(gTime);
        }

        public virtual void Draw(SpriteBatch spBatch, GameTime gTime)
        {
            // Login mode replaces the whole screen with the sign-in image, and the buttons are not
            // drawn.
            if (bRequireLogin)
            {
                spBatch.Draw(m_mustSignInTexture, Vector2.Zero, Color.White);
                return;
            }
            // draw background second to last, text and buttons only go on top
            spBatch.Draw(m_backGroundTexture, Vector2.Zero, Color.White);
            m_buttonGroup.Draw(gTime, spBatch);
        }
        #endregion
    }
}
