using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Telbemex.Rendering;
using Telbemex.Core;

namespace Telbemex.GameStates
{
    public class GameStateSplash : GameState
    {
        Texture2D txSplashTexture;
        Texture2D txAButton;
        SpriteFont m_hudFont;
        float fSplashCurrentTime;
        float fSplashMaxTime;
        SpriteBatch spriteBatch;

#if !XBOX
        // Splash screen position
        Vector2 vSplashPosition;
#endif

        // Position of the button
        Vector2 vContinueButtonPosition;

        // Color of the button and text
        Color cCurrentColor;
        Color cContinueColor;

        // Used for the transparency effect
        bool bUpDown;

        SoundFXPlayer sndSplashSound;

        bool bChosenStorageDevice;
        bool bControllerAcquired;
        bool bChoosingStorage;
        IAsyncResult storageResults;

        public GameStateSplash()
            :base(GAME_STATE.GS_SPLASH)
        {
        }

        public override void Initialize()
        {
            // Load the splash
            txSplashTexture = Program.theGame.Content.Load<Texture2D>(
                GameConstants.SplashScreenPath);

            sndSplashSound = new SoundFXPlayer(
                GameConstants.SplashScreenSound, false, 1);

            txAButton = Program.theGame.Content.Load<Texture2D>
                (GameConstants.XboxAButton);

            spriteBatch = new SpriteBatch(Program.theGame.GraphicsDevice);

#if !XBOX
            float fX, fY;
            fX = Program.theGame.graphics.GraphicsDevice.Viewport.Width / 2f -
                txSplashTexture.Width / 2f;
            fY = Program.theGame.graphics.GraphicsDevice.Viewport.Height / 2f -
                    txSplashTexture.Height / 2f;

            vSplashPosition = new Vector2(fX, fY);
#endif

            vContinueButtonPosition = new Vector2(450, 410);

            fSplashMaxTime = GameConstants.SplashTimeMax;

            cCurrentColor = new Color(255, 255, 255, 0);
            cContinueColor = Color.White;

            m_hudFont = Program.theGame.Content.Load<SpriteFont>(GameConstants.HUDFont);

            sndSplashSound.PlaySound();

            bUpDown = false;

            bChosenStorageDevice = false;
            bControllerAcquired = false;
        }

        public override void Run(GameTime gameTime)
        {
            if (!bControllerAcquired)
            {
                PlayerIndex pIndex = PlayerIndex.One;
                bool bDone = false;

                // Find the player with A pressed...
                for (PlayerIndex p = PlayerIndex.One;
                    p <= PlayerIndex.Four; p++)
                {
                    // Check if they pressed it. If so.. we found it!
                    if (GamePad.GetState(p).Buttons.A == ButtonState.Pressed)
                    {
                        pIndex = p;
                        Program.theGame.GameInput.currentPlayerIndex = p;
                        bDone = true;
                        break;
                    }
                }

                if (bDone)
                {
                    // Get their gamer tag and stuff
                    if (Gamer.SignedInGamers[pIndex] != null)
                    {
                        Program.theGame.strPlayerName = 
                            Gamer.SignedInGamers[pIndex].Gamertag;
                    }
                    else
                    {
                        try
                        {
                            Guide.ShowSignIn(1, false);

                            if (Gamer.SignedInGamers[pIndex] != null)
                            {
                                Program.theGame.strPlayerName =
                                    Gamer.SignedInGamers[pIndex].Gamertag;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    bControllerAcquired = true;
                    fSplashCurrentTime = fSplashMaxTime;
                }
            }

            // Show icon to open up the storage device selector
            if (bControllerAcquired)
            {
                if (!bChosenStorageDevice)
                {
                    if (!Guide.IsVisible)
                    {
                        if (!bChoosingStorage)
                        {
                            bChoosingStorage = true;

                            try
                            {
                                storageResults = Guide.BeginShowStorageDeviceSelector(
                                Program.theGame.GameInput.currentPlayerIndex, null, null);
                            }
                            catch (Exception)
                            {
                                Program.theGame.bNoSaving = true;
                                bChosenStorageDevice = true;
                            }
                        }
                        else
                        {
                            if (storageResults.IsCompleted)
                            {
                                try
                                {
                                    Program.theGame.storageDevice = Guide.EndShowStorageDeviceSelector(storageResults);
                                }
                                catch (Exception) { }

                                try
                                {
                                    if (Program.theGame.storageDevice != null)
                                    {
                                        if (Program.theGame.storageDevice.IsConnected)
                                        {
                                            bChosenStorageDevice = true;

                                            // Get their gamer tag and stuff
                                            if (Gamer.SignedInGamers[Program.theGame.GameInput.currentPlayerIndex] != null)
                                            {
                                                Program.theGame.strPlayerName =
                                                Gamer.SignedInGamers[Program.theGame.GameInput.currentPlayerIndex].Gamertag;
                                            }
                                            else
                                            {
                                                Program.theGame.strPlayerName = "Default";
                                            }

                                            Program.theGame.highScores.LoadHighScoreList();

                                            // We have done it yo
                                        }
                                        else
                                        {
                                            // Not connected: ask for a device again
                                            bChoosingStorage = false;
                                        }
                                    }
                                    else
                                    {
                                        Program.theGame.bNoSaving = true;
                                        bChosenStorageDevice = true;
                                    }
                                }

                                catch (Exception)
                                {
                                    Program.theGame.bNoSaving = true;
                                    bChosenStorageDevice = true;
                                    Program.theGame.storageDevice = null;
                                }
                            }
                        }
                    }
                }
            }

            if (bControllerAcquired && bChosenStorageDevice)
            {
                // Get rid of me~
                IsDone = true;
            }

            // Fade in
            fSplashCurrentTime += 
                (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (fSplashCurrentTime <= fSplashMaxTime)
            {
                cCurrentColor.A =
                    (byte)MathHelper.Clamp(fSplashCurrentTime / fSplashMaxTime *
                    255, 0, 255);
            }

            // Fade in or out "Press A to Start" text
            if (!bUpDown)
                cContinueColor.A = (byte)(cContinueColor.A - 1);
            else
                cContinueColor.A = (byte)(cContinueColor.A + 1);

            if (cContinueColor.A < 150)
            {
                bUpDown = true;
            }
            else if (cContinueColor.A >= 255)
            {
                // Make sure it's not > 255 (it'll wrap around)
                cContinueColor.A = 255;
                bUpDown = false;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
#if !XBOX
// Splash!
            spriteBatch.Draw(txSplashTexture, vSplashPosition, cCurrentColor);
#endif
            // A button!
            spriteBatch.Draw(txAButton, vContinueButtonPosition, cContinueColor);

            // End draw
            spriteBatch.End();
        }

        public override void Shutdown()
        {
            // Get rid of texture
            txSplashTexture.Dispose();
            spriteBatch.Dispose();
        }
    }
}
