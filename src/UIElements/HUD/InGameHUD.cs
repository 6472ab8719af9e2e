using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Telbemex.GameObjects;
using Telbemex.Rendering;
using Telbemex.Event;
using Telbemex.Levels;


namespace Telbemex.UIElements.HUD
{
    /// <summary>
    /// Tracks one character's health, energy, score, lives, weapon and item and draws them.
    /// Initialize must run before Update or Draw, since it builds the sprites, rectangles and
    /// message list these use.
    /// </summary>
    public class InGameHUD
    {
        /////////////////////////////////////////////
        //PRIVATE MEMBER VARIABLES
        /////////////////////////////////////////////
        private TelbemexCharacter m_trackedObject; //The object we need to track to update our information display

        private GameSprite m_sHealthBar;
        private GameSprite m_sEnergyBar;
        private GameSprite m_sHudBackground;        //The background for the display
        private GameSprite m_sNoItemIcon;             //The backgound for the item box when there is no Item
        private GameSprite m_sLives;                //The background for the lives count
        /// <summary>
        /// 1 while a fade toward faded or opaque is running, 0 when idle.
        /// </summary>
        private int m_nAlphaState;
        private bool m_bLastAlphaState;
        private float m_fAlphaOutTime;

        private Rectangle m_rcDestHealthBar;        //Definition of where we will place at on the screen
        private Rectangle m_rcSourceHealthBar;        //Definition for source mask
        private Rectangle m_rcSourceHealthBarBackground; //Defines the mask used for the background of the health bar
        private Rectangle m_rcDestEnergyBar;         //Definition of where we will place at on the screen
        private Rectangle m_rcSourceEnergyBar;      //Definition for source mask
        private Rectangle m_rcSourceEnergyBarBackground; //Defines the mask used for the background of the energy bar
        private Color m_colRGBHealthColor;          //Used to turn the texture into that right amount of health
        private Color m_colRGBEnergyColor;          //Used to turn the texture into the right amount of energy
        private Color m_colBackgroundColor;
        private Color m_colScoreText;               //Used to alpha out the score text

        /// <summary>
        /// Shared alpha for the bars, background, icons, score and lives text. It starts at 200 and
        /// runs between 25 and 255 once a fade has run.
        /// </summary>
        private byte m_alphaForBars;             //Used to alpha out the information display by amount
        private Vector2 m_vScorePosition;           //Used to set the potisiton of the score text
        private Vector2 m_vScorePositionCurrent;    //Used to rever to the current score position - alowing for a shake effect
        private Vector2 m_vLivesOffset;             //Offset to put the track lives in the middle of the lives frame
        private int m_nLastScore;                   //We use this to check to see if we need to shake the score
        private float m_fScoreShakeTime;            //Defines the time used to shake the score element off.

        private Vector2 m_vHudElements;             //Defines the point to start laying out LEFT->RIGHT the hud elements
        private Vector2 m_vHudCurrentOffset;        //defines the offset we need to draw the hud

        private Vector2 m_vWeaponIconPos;           //Offset for weapon icon
        private Vector2 m_vItemIconPos;             //Offset for item icon

        //PUBLIC MEMBER VARIABLES
        private SpriteFont txtFont;
        public SpriteFont m_hudFont;                //To display information to the player
        private GameMap m_Map;
        public Rectangle m_rcMainUIArea;            //The area where the text and the health bar live
        //
        private List<ScreenMessage> m_lstMsgs;       //The list of messages we need to display
        private ScreenMessage m_currentMessage;      //The message currently being ticked.

        public GameObject objBoss;
        //boss health bar properties
        public bool bElementsUnderUI;           //Do any elements impede us from drawing the UI
        public Rectangle m_rcBossRect;
        public bool bElementsUnderBossRect;     //Are there any sprites under the boss hp bar?
        public byte nBossHealthAlpha;

        public TelbemexCharacter TrackedObject
        {
            get { return m_trackedObject; }
            set { m_trackedObject = value; }
        }

        /// <summary>
        /// Initialize the instance of this class
        /// </summary>
        /// <param name="trackedObj">The object we need to track for HUD updates</param>
        public void Initialize(TelbemexCharacter trackedObj, GameMap mMap)
        {
            m_Map = mMap;

            //load the font we are going to use
            m_hudFont = Program.theGame.Content.Load<SpriteFont>(GameConstants.HUDFont);

            //Define where to start layout LEFT->RIGHT
            m_vHudElements = new Vector2();
            m_vHudCurrentOffset = new Vector2();
            m_vHudElements.X = Program.theGame.graphics.GraphicsDevice.Viewport.TitleSafeArea.Left;
            m_vHudElements.Y = Program.theGame.graphics.GraphicsDevice.Viewport.TitleSafeArea.Top;

            float fHealthbarX = m_vHudElements.X; //Where do we begin laying out some elements
            float fHealthbarY = m_vHudElements.Y; //Where do we begin laying out some elements


            //Initialize the private memebers
            m_trackedObject = trackedObj;

            //Create the progress bars
            m_sHealthBar = new GameSprite();
            m_sEnergyBar = new GameSprite();
            m_sHudBackground = new GameSprite();

            m_sNoItemIcon = new GameSprite();
            m_sLives = new GameSprite();

            m_sHealthBar.Initialize(GameConstants.InformationProgressBar);
            m_sEnergyBar.Initialize(GameConstants.InformationProgressBar);
            m_sHudBackground.Initialize(GameConstants.HUDBackground);
            m_sNoItemIcon.Initialize(GameConstants.NoItemIcon);
            m_sLives.Initialize(GameConstants.LivesBack);

            m_sHudBackground.vPosition.X = fHealthbarX;
            m_sHudBackground.vPosition.Y = fHealthbarY;

            m_sLives.vPosition.X =  fHealthbarX + 25;
            m_sLives.vPosition.Y =  fHealthbarY + 50;

            m_vLivesOffset = new Vector2(m_sLives.vPosition.X + 35, m_sLives.vPosition.Y + 5);

            m_vWeaponIconPos = new Vector2(fHealthbarX + 107,fHealthbarY + 5);
            m_vItemIconPos = new Vector2(fHealthbarX + 107, fHealthbarY +26);

            //Dimenstions for the main sub elements:
            const int BAR_HEIGHT = 10;
            const int BAR_WIDTH = 100;
            const float HPTOM_OFFSET = 11;
            // With 11 + 10 = 21 the energy bar ends at 21 below the health bar's top, so the score
            // text at 22 starts clear of it.
            const float	HPTOS_OFFSET = 22; //This MUST remain greater than HPTOM_OFFSET + BAR_HEIGHT

            //These are placeholders for defining the point the hp/energy bar sits in it's background box
            int barsInternalOffsetX = 4;
            int barsInternalOffsetY = 4; 

            //Now account for these offsets for the main sub elements
            fHealthbarX += barsInternalOffsetX;
            fHealthbarY += barsInternalOffsetY;

            //Determine the second row elements
            m_rcDestHealthBar = new Rectangle((int)fHealthbarX,(int)fHealthbarY,BAR_WIDTH,BAR_HEIGHT);
            m_rcDestEnergyBar =  new Rectangle((int)fHealthbarX,(int)(fHealthbarY + HPTOM_OFFSET), BAR_WIDTH, BAR_HEIGHT);
            m_vScorePosition = new Vector2(fHealthbarX, fHealthbarY + HPTOS_OFFSET);
            m_vScorePositionCurrent = new Vector2(fHealthbarX, fHealthbarY + HPTOS_OFFSET);

            //Now populate the source rects
            m_rcSourceHealthBarBackground =  new Rectangle(0,45,m_sHealthBar.Sprite.Width, 44);
            m_rcSourceHealthBar =  new Rectangle(0,0,m_sHealthBar.Sprite.Width, 44);
            m_rcSourceEnergyBar = new Rectangle(0,0,m_sHealthBar.Sprite.Width, 44);
            m_rcSourceEnergyBarBackground = new Rectangle(0,45,m_sHealthBar.Sprite.Width, 44);

            //set the alpha value for the UI
            m_alphaForBars = 200;

            //populate the RGBA color arrays for health and energy
            m_colRGBHealthColor = new Color((byte)255,(byte)0,(byte)0,m_alphaForBars);		//Red
            m_colRGBEnergyColor = new Color((byte)255,(byte)255,(byte)0, m_alphaForBars); //Yellow
            m_colBackgroundColor = new Color((byte)255, (byte)255, (byte)255, m_alphaForBars); //White
            m_colScoreText = new Color((byte)255,(byte)255,(byte)255, m_alphaForBars);


            ///////////////////////////
            //MAIN UI AREA
            /////////////////////////////
            m_rcMainUIArea = new Rectangle((int)fHealthbarX, (int)fHealthbarY, 150, 50);

            //SCORE SHAKE part
            m_fScoreShakeTime = 0;

            m_bLastAlphaState = false;
            m_nAlphaState = 0;

            txtFont = Program.theGame.Content.Load<SpriteFont>(GameConstants.HUDFont);

            m_rcBossRect = new Rectangle();
            nBossHealthAlpha = 255;

            ClearMessages();
        }

        #region misc
        /////////////////////////////////////////////////
        // Update
        /////////////////////////////////////////////////
        public void Update(GameTime gameTime)
        {
            // The boss bar is cleared every frame. Whoever wants a boss bar must set objBoss again
            // after this Update and before Draw, or nothing is drawn.
            objBoss = null;

            // Any change in whether sprites sit under the HUD restarts the fade at full length,
            // even partway through a fade, which can make the alpha jump.
            if( bElementsUnderUI != m_bLastAlphaState  )
            {
                m_nAlphaState = 1;
                m_fAlphaOutTime = GameConstants.HUDAlphaOutTime;
            }

            if (bElementsUnderBossRect)
                nBossHealthAlpha = 50;
            else
                nBossHealthAlpha = 255;

            //Alpha out/ alpha in code
            if( m_nAlphaState == 1 )
            {
                if( bElementsUnderUI == true )
                {
                    // Fades out in step with the time left. With 0.5 of the fade time left, the
                    // alpha is 127, and it never drops below 25.
                    m_alphaForBars = (byte)((m_fAlphaOutTime/GameConstants.HUDAlphaOutTime)*255);

                    if( m_alphaForBars < 25 )
                        m_alphaForBars = 25;
                }
                else
                {
                    // Fades back in from 25 up to 255 as the time left runs to zero. With 0.5
                    // left, 25 + 115 = 140. The byte cast happens first, so the later check
                    // against 255 cannot catch anything.
                    m_alphaForBars = (byte)(25 + (230- (m_fAlphaOutTime/GameConstants.HUDAlphaOutTime)*230));

                    if( m_alphaForBars > 255 )
                        m_alphaForBars = 255;
                }


                m_fAlphaOutTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            }

            // The timer is only lowered while a fade runs, so this ends the fade on the first
            // frame after it goes below zero.
            if (m_fAlphaOutTime < 0)
                m_nAlphaState = 0;

            //set the state for next gameupdate
            m_bLastAlphaState = bElementsUnderUI;

            //SCORE SHAKE code
            if( m_nLastScore != m_trackedObject.m_nScore )
            {
                m_nLastScore = m_trackedObject.m_nScore;
                m_fScoreShakeTime = GameConstants.ScoreShakeTime;
            }

            if( m_fScoreShakeTime > 0d )
            {
                m_vScorePositionCurrent = m_vScorePosition;
                m_fScoreShakeTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                // A new Random each frame is seeded from the clock, so frames close together can
                // get the same offset.
                System.Random ranGen = new System.Random();
                // Moves the text by up to 5 pixels either way on each axis, measured from its
                // resting spot.
                m_vScorePositionCurrent.X += (float)((ranGen.NextDouble()*10.0)-5.0);
                m_vScorePositionCurrent.Y += (float)((ranGen.NextDouble()*10.0)-5.0);
            }
            else
            {
                m_vScorePositionCurrent = m_vScorePosition;
            }


            // Messages play one at a time in the order they were added. A message's sound plays
            // once, on the frame it is taken from the queue.
            if (m_currentMessage == null) //pick a message
            {
                if (m_lstMsgs.Count > 0)
                {
                    m_currentMessage = m_lstMsgs[0];
                    m_lstMsgs.RemoveAt(0);

                    if (m_currentMessage.sndEffect != null)
                    {
                        m_currentMessage.sndEffect.Play();
                    }
                }
            }
            else 
            {
                // The message stays up until its duration drops below zero. It is cleared on that
                // frame, and the next message starts on the following Update.
                if (m_currentMessage.fDuration < 0)
                {
                    m_currentMessage = null;
                    return;
                }
                else
                    m_currentMessage.fDuration -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
        }

        public void AddMessage(ScreenMessage msg)
        {
            m_lstMsgs.Add(msg);
        }

        public void ClearMessages()
        {
            // Replaces the queue but leaves the message now showing in place.
            m_lstMsgs = new List<ScreenMessage>();
        }

        #region Draw
        /////////////////////////////////////////////////
        // Draw
        /////////////////////////////////////////////////
        public void Draw(SpriteBatch spriteBatch)
        {
            //draw the background
            m_sHudBackground.rgbaColor.A = m_alphaForBars;
            m_sHudBackground.Draw(spriteBatch);
            m_sLives.rgbaColor.A = m_alphaForBars;
            m_sLives.Draw(spriteBatch);
            Color cFontColor = Color.White;
            cFontColor.A = m_alphaForBars;
            spriteBatch.DrawString(m_hudFont, m_trackedObject.m_nLivesRemaining.ToString(), m_vLivesOffset, cFontColor, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);

            //set the color alphas accordingly
            m_colRGBHealthColor.A = m_alphaForBars;
            m_colRGBEnergyColor.A = m_alphaForBars;

            m_colBackgroundColor.A = m_alphaForBars;
            m_colScoreText.A = m_alphaForBars;

            //draw the backround of the red bar
            float fRotation = 0.0f;
            int nDestinationWidth = m_rcDestHealthBar.Width;
            // The red fill is narrowed to the health fraction, for example 30/100 of 100 px gives
            // 30 px. The full width is put back before the outline is drawn. A max health of zero
            // gives a float infinity or NaN before the int cast.
            m_rcDestHealthBar.Width = (int)(nDestinationWidth * ((float)m_trackedObject.m_nHealth/m_trackedObject.m_nMaxHealth));
            spriteBatch.Draw(m_sHealthBar.Sprite,m_rcDestHealthBar,m_rcSourceHealthBarBackground,m_colRGBHealthColor,MathHelper.ToRadians(fRotation), new Vector2(0f,0f), SpriteEffects.None,0.5f);

            //draw the over local
            m_rcDestHealthBar.Width = nDestinationWidth;
            // The white overlay always draws at full width, so it frames the whole bar whatever
            // the health.
            spriteBatch.Draw(m_sHealthBar.Sprite, m_rcDestHealthBar, m_rcSourceHealthBar, m_colBackgroundColor, MathHelper.ToRadians(fRotation), new Vector2(0f, 0f), SpriteEffects.None, 0.5f);

            //draw the backround of the yellow bar

            nDestinationWidth = m_rcDestEnergyBar.Width;
            // Works the same way as the health bar, but uses the energy fraction.
            m_rcDestEnergyBar.Width = (int)(nDestinationWidth * ((float)m_trackedObject.m_nEnergy/m_trackedObject.m_nMaxEnergy));
            spriteBatch.Draw(m_sEnergyBar.Sprite,m_rcDestEnergyBar,m_rcSourceEnergyBarBackground,m_colRGBEnergyColor,MathHelper.ToRadians(fRotation),new Vector2(0f,0f),SpriteEffects.None,0.5f);

            //draw the over local
            m_rcDestEnergyBar.Width = nDestinationWidth;
            spriteBatch.Draw(m_sEnergyBar.Sprite, m_rcDestEnergyBar, m_rcSourceEnergyBar, m_colBackgroundColor, MathHelper.ToRadians(fRotation), new Vector2(0f, 0f), SpriteEffects.None, 0.5f);

            //Draw the boss HP bar.
            if (objBoss != null)
            {
                // The boss bar has a fixed screen position and does not follow UpdateHudPosition.
                // Its alpha comes from nBossHealthAlpha, not from the HUD fade.
                m_rcBossRect.X = 220;
                m_rcBossRect.Y = 96;
                int nBossBarWidth = 200;
                m_rcBossRect.Width = nBossBarWidth;
                m_rcBossRect.Height = 15;
                m_rcBossRect.Width = (int)(nBossBarWidth * ((float)objBoss.m_nHealth / objBoss.m_nMaxHealth));

                // Copies are made so the boss alpha does not change the colours the player's bars
                // use.
                Color cRGBHealthBar = m_colRGBHealthColor;
                Color cRGBBackground = m_colBackgroundColor;
                cRGBHealthBar.A = nBossHealthAlpha;
                cRGBBackground.A = nBossHealthAlpha;
                spriteBatch.Draw(m_sHealthBar.Sprite, m_rcBossRect, m_rcSourceHealthBarBackground, cRGBHealthBar, MathHelper.ToRadians(fRotation), new Vector2(0f, 0f), SpriteEffects.None, 0.5f);

                //draw the over local
                m_rcBossRect.Width = nBossBarWidth;
                spriteBatch.Draw(m_sHealthBar.Sprite, m_rcBossRect, m_rcSourceHealthBar, cRGBBackground, MathHelper.ToRadians(fRotation), new Vector2(0f, 0f), SpriteEffects.None, 0.5f);

            }

            //draw the score count
            spriteBatch.DrawString(m_hudFont,m_trackedObject.m_nScore.ToString(),m_vScorePositionCurrent, m_colScoreText, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);

            if (m_trackedObject.m_wCurrentWeapon != null)
            {
                // The HUD writes alpha and position straight onto the weapon's own icon sprite, so
                // those values stay on it after drawing.
                m_trackedObject.m_wCurrentWeapon.m_wpIcon.rgbaColor.A = m_alphaForBars;
                m_trackedObject.m_wCurrentWeapon.m_wpIcon.VPosition = m_vWeaponIconPos;
                m_trackedObject.m_wCurrentWeapon.m_wpIcon.Draw(spriteBatch);
            }

            if (m_trackedObject.m_iCurrentItem != null)
            {
                m_trackedObject.m_iCurrentItem.m_wpIcon.rgbaColor.A = m_alphaForBars;
                m_trackedObject.m_iCurrentItem.m_wpIcon.VPosition = m_vItemIconPos;
                m_trackedObject.m_iCurrentItem.m_wpIcon.Draw(spriteBatch);
            }
            else
            {
                m_sNoItemIcon.vPosition = m_vItemIconPos;
                m_sNoItemIcon.rgbaColor.A = m_alphaForBars;
                m_sNoItemIcon.Draw(spriteBatch);
            }

            if (m_Map.m_bUserPaused)
            {
                spriteBatch.DrawString(m_hudFont, "PAUSED", new Vector2(290,220), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);
            }


            if (m_currentMessage != null)
            {
                Vector2 vMsgLength = m_hudFont.MeasureString(m_currentMessage.strMessage);
                // Half the text size is taken off the centre point so the message sits centred on
                // (320, 240).
                vMsgLength.X /= 2.0f;
                vMsgLength.Y /= 2.0f;

                m_currentMessage.msgColor.A = 175;
                spriteBatch.DrawString(m_hudFont, m_currentMessage.strMessage, new Vector2(320, 240) - vMsgLength, m_currentMessage.msgColor, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);
            }
        }

        #endregion

        /// <summary>
        /// Shifts every player element by m_vHudCurrentOffset each time it is called, so the shifts
        /// add up. The current score position is reset from m_vScorePosition in Update, so it
        /// follows too. m_rcMainUIArea and the boss bar do not move.
        /// </summary>
        public void UpdateHudPosition()
        {
            //move everything including score!
            m_vScorePosition += m_vHudCurrentOffset;

            m_rcDestHealthBar.X += (int)m_vHudCurrentOffset.X;
            m_rcDestHealthBar.Y += (int)m_vHudCurrentOffset.Y;

            m_rcDestEnergyBar.X += (int)m_vHudCurrentOffset.X;
            m_rcDestEnergyBar.Y += (int)m_vHudCurrentOffset.Y;

            m_sLives.vPosition += m_vHudCurrentOffset;
            m_vLivesOffset += m_vHudCurrentOffset;

            m_vWeaponIconPos += m_vHudCurrentOffset;
            m_vItemIconPos += m_vHudCurrentOffset;

            m_sHudBackground.vPosition += m_vHudCurrentOffset;
        }

        #endregion
    }
}
