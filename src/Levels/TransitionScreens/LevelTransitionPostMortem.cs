/*
 * Shows the end-of-level results screen with PauseGame set. Initialize computes a bonus from hit
 * percentage and play time, adds it to the hero's score, and resets the reveal state. Update
 * reveals the results one field at a time: each value counts up from zero as a timer climbs from 0
 * to 1, then is shown in full. Draw renders every field revealed so far. The skip key fills the
 * current field at once and, from the eighth step on, finishes the screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Telbemex.GameObjects;
using Telbemex.Rendering;
using Telbemex.Core;

namespace Telbemex.Levels.TransitionScreens
{
    public class LevelTransitionPostMortem:TimeLineObject
    {
        #region Private Strings and Vars
        private GameSprite m_spSprite;
        private Texture2D txAButton;
        private string strSpritePath;
        private SpriteFont m_hudFont;
        private Vector2 vContinueButtonPosition;
        private Color cCurrentColor;
        private Vector2 vTimePosition;
        private Vector2 vComboPosition;
        private Vector2 vHitPercentagePosition;
        private Vector2 vOriginalScore;
        private Vector2 vBonusScore;
        private Vector2 vTotalScore;
        private Vector2 vNewWeaponPosition;
        private Vector2 vNewItemPosition;
        private GameMap m_Map;
        /// <summary>
        /// These are displayed values. Each equals the tracker value times fFieldTimer while its
        /// field is counting up, and the full value afterwards.
        /// </summary>
        private float fTimeTD;
        private int nComboTD;
        private int nHitTD;
        private int nScoreTD;
        private int nBonusTD;
        private int nTotalTD;
        /// <summary>
        /// nShowingFields is the index of the field now counting, and fields below it are fully
        /// shown. fFieldTimer runs from 0 to 1 for that field.
        /// </summary>
        private int nShowingFields;
        private float fFieldTimer;
        private string strNewWeapon;
        private string strNewItem;
        #endregion

        #region Constructor
        public LevelTransitionPostMortem(string strScreenPath, GameMap theMap, string newWeapon, string newItem)
        {
            this.PauseGame = true;
            strSpritePath = strScreenPath;
            m_hudFont = Program.theGame.Content.Load<SpriteFont>(GameConstants.HUDFont);
            txAButton = Program.theGame.Content.Load<Texture2D>(GameConstants.XboxAButton);
            m_Map = theMap;
            strNewWeapon = newWeapon;
            strNewItem = newItem;
        }
        
        #endregion

        #region Overrides
        public override void Initialize()
        {
            m_spSprite = new GameSprite(strSpritePath);

            // Input is locked for 1.5 s, so the skip key is not read as the screen opens.
            Program.theGame.GameInput.DisableWithTimeout(1.5f);

            vContinueButtonPosition = new Vector2(286f, 393f);
            cCurrentColor = new Color(255, 255, 255, 0);
            vTimePosition = new Vector2(232f, 60f);
            vComboPosition = new Vector2(232f, 99f);
            vHitPercentagePosition = new Vector2(232f, 137f);
            vOriginalScore = new Vector2(232f, 198f);
            vBonusScore = new Vector2(232f, 236f);
            vTotalScore = new Vector2(232f, 302f);
            vNewWeaponPosition = new Vector2(446f, 86f);
            vNewItemPosition = new Vector2(446f, 114f);
            nShowingFields = 0;
            fFieldTimer = 0;

            // Bonus = 2 × hit percentage, minus whole seconds played outside chapter 0, floored at
            // 0. For example, 85% and 95.7 s gives 170 − 95 = 75.
            m_Map.m_stTracker.nBonusThisLevel = 2 * m_Map.m_stTracker.GetHitPercentageThisLevel();
            if (m_Map.m_nCurrentChapter != 0)
            {
                m_Map.m_stTracker.nBonusThisLevel -= (int)m_Map.m_stTracker.fTimePlayed;
            }

            if (m_Map.m_stTracker.nBonusThisLevel < 0)
            {
                m_Map.m_stTracker.nBonusThisLevel = 0;
            }

            // The bonus is added to the hero's score here, so the total field shown later already
            // includes it.
            m_Map.m_mHero.m_nScore += m_Map.m_stTracker.nBonusThisLevel;
            
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            // Moves to the next field once the timer is full. The <= 8 test lets nShowingFields
            // reach 9, after which it stops advancing.
            if (fFieldTimer >= 1 && nShowingFields <= 8)
            {
                nShowingFields++;
                fFieldTimer = 0;
            }
            else
            {
                // Adds 0.008 per Update call, so a field takes about 125 updates to fill; the
                // following update moves on.
                fFieldTimer += 0.008f;
                if (fFieldTimer > 1)
                {
                    fFieldTimer = 1;
                }
            }

            // Skip fills the current field, so pressing it once per field steps through the
            // reveal. The screen completes only once at least eight fields have been reached.
            if (Program.theGame.GameInput.IsSkipKeyPressed())
            {
                fFieldTimer = 1;
                if (nShowingFields >= 8)
                {
                    IsComplete = true;
                }
            }

            // Field 0, the time played, counts up first. Each later value stays at its default of
            // 0 until its turn, because nothing assigns it earlier.
            if (nShowingFields == 0)
            {
                fTimeTD = m_Map.m_stTracker.fTimePlayed * fFieldTimer;
            }
            else
            {
                fTimeTD = m_Map.m_stTracker.fTimePlayed;
            }

            if (nShowingFields == 1)
            {
                nComboTD = (int)(m_Map.m_stTracker.nCombosThisLevel * fFieldTimer);
            }
            else if (nShowingFields > 1)
            {
                nComboTD = m_Map.m_stTracker.nCombosThisLevel;
            }

            if (nShowingFields == 2)
            {
                nHitTD = (int)(m_Map.m_stTracker.GetHitPercentageThisLevel() * fFieldTimer);
            }
            else if (nShowingFields > 2)
            {
                nHitTD = m_Map.m_stTracker.GetHitPercentageThisLevel();
            }

            if (nShowingFields == 3)
            {
                nScoreTD = (int)(m_Map.m_stTracker.m_nScoreThisLevel * fFieldTimer);
            }
            else if (nShowingFields > 3)
            {
                nScoreTD = m_Map.m_stTracker.m_nScoreThisLevel;
            }

            if (nShowingFields == 4)
            {
                nBonusTD = (int)(m_Map.m_stTracker.nBonusThisLevel * fFieldTimer);
            }
            else if (nShowingFields > 4)
            {
                nBonusTD = m_Map.m_stTracker.nBonusThisLevel;
            }

            if (nShowingFields == 5)
            {
                // Counts up to the hero's full score, which already includes this level's bonus.
                nTotalTD = (int)(m_Map.m_mHero.m_nScore * fFieldTimer);
            }
            else if (nShowingFields > 5)
            {
                nTotalTD = m_Map.m_mHero.m_nScore;
            }
        }

        public override void Draw(SpriteBatch spBatch, GameTime gameTime)
        {
            m_spSprite.Draw(spBatch);

            // Always true, so the time row is drawn from the first frame.
            if (nShowingFields >= 0)
            {
                // The time is formatted through TimeSpan as hours, minutes and seconds with a
                // fractional part.
                TimeSpan span = TimeSpan.FromSeconds(fTimeTD);
                spBatch.DrawString(m_hudFont, span.ToString(), vTimePosition, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);
            }

            if (nShowingFields >= 1)
            {
                spBatch.DrawString(m_hudFont, nComboTD.ToString(), vComboPosition, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);
            }

            if (nShowingFields >= 2)
            {
                spBatch.DrawString(m_hudFont, nHitTD.ToString(), vHitPercentagePosition, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);
            }

            if (nShowingFields >= 3)
            {
                spBatch.DrawString(m_hudFont, nScoreTD.ToString(), vOriginalScore, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);
            }

            if (nShowingFields >= 4)
            {
                spBatch.DrawString(m_hudFont, nBonusTD.ToString(), vBonusScore, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);
            }

            if (nShowingFields >= 5)
            {
                spBatch.DrawString(m_hudFont, nTotalTD.ToString(), vTotalScore, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);
            }

            // Step 6 shows the unlock texts passed to the constructor, and step 7 adds the
            // A-button continue prompt.
            if (nShowingFields >= 6)
            {
                spBatch.DrawString(m_hudFont, strNewWeapon, vNewWeaponPosition, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);
                spBatch.DrawString(m_hudFont, strNewItem, vNewItemPosition, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);
            }

            if (nShowingFields >= 7)
            {
                spBatch.Draw(txAButton, vContinueButtonPosition, Color.White);
                // The label starts at the icon's right edge and half its height down.
                spBatch.DrawString(m_hudFont, "Continue", vContinueButtonPosition + new Vector2(txAButton.Width, txAButton.Height / 2), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);
            }
        }

        public override void Destroy()
        {
            
        }

        public override void HandleEntityEvent(GameConstants.ENTITY_EVENT eEvent, GameObject gObj)
        {

        }
        #endregion
    }
}
