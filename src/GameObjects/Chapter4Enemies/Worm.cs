/*
 * Defines a large 5000-health worm enemy drawn from 128-pixel frames. It steers toward the hero
 * like the skeleton, turning at most once per second of game time and moving along one axis at a
 * fixed speed of 1.3. After base.Update it shrinks the collision rectangle to a 40×100 box, with a
 * horizontal offset that depends on the current walking animation. Spawn and death sounds are
 * static and shared by all worms.
 */
using System;
using Microsoft.Xna.Framework;
using Telbemex.Core;
using Telbemex.GameObjects;
using Telbemex.Rendering;

namespace Telbemex.GameObjects.Chapter4Enemies
{
    class Worm : GameObject
    {
        #region Private Vars
        private float fLastTurn;
        private Vector2 m_vLastDirection;
        #endregion

        #region public vars
        public static SoundFXPlayer sfxDeath;
        public static SoundFXPlayer sfxSpawn;
        #endregion

        #region Constructor
        public Worm(Vector2 vInitialPos, GameMap theMap)
        {
            Initialize(vInitialPos, theMap);
        }
        #endregion

        #region Overrides
        public override void Initialize(Vector2 vInitialPos, GameMap theMap)
        {
            // The sheet is read in 128-pixel rows from y = 0 to y = 512: four 4-frame rows at 0.3
            // each, then a 10-frame row.
            AnimInfo[] ai = new AnimInfo[5];
            int width = 128;
            int height = 128;
            ai[0].Initialize(new Rectangle(0, 0, 128 * 4, 128), width, height, 0.3f);
            ai[1].Initialize(new Rectangle(0, 128, 128 * 4, 128), width, height, 0.3f);
            ai[2].Initialize(new Rectangle(0, 256, 128 * 4, 128), width, height, 0.3f);
            ai[3].Initialize(new Rectangle(0, 384, 128 * 4, 128), width, height, 0.3f);
            // Row 4 is the 10-frame death animation, 3.0 s in all, which the 8 s death delay
            // outlasts.
            ai[4].Initialize(new Rectangle(0, 512, 128 * 10, 128), width, height, 3.0f);
            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.WormSheet, ai, true, true);
            InitSpawnSFXPlayer(ref sfxSpawn, GameConstants.WormSpawn, true, this);
            InitDeathSFXPlayer(ref sfxDeath, GameConstants.WormDeath, true, this);
            m_fSpeed = 1.3f;
            m_bMoving = false;
            m_nHealth = 5000;
            m_nMaxHealth = 5000;
            m_bHasDeathAnim = true;
            m_fDeathDelay = 8f;
            m_nValue = GameConstants.Johnny6ScoreValue;
            fLastTurn = 0;
            m_bCanDropPowerup = true;
            AddSpawning(GameConstants.SpawningPath64x64, 320, 64, 64, 64, 0.5f);
            base.Initialize(vInitialPos, theMap);
        }

        public override void Update(GameTime gameTime)
        {
            ResetDirection();

            // When the turn timer has expired, the worm aims at the hero again; otherwise it keeps
            // its last heading.
            if (fLastTurn < 0)
            {
                // update enemy plansv vectors
                m_vDirection = m_Map.m_mHero.m_vPosition - m_vPosition;

                // Inside 5 units the timer stays below zero, so re-aiming is tried again on the
                // next frame.
                if (m_vDirection.Length() > 5)
                {
                    // Only the dominant axis survives. For example, offset (-200, 50) becomes
                    // (-200, 0), and equal magnitudes keep Y.
                    if (Math.Abs(m_vDirection.X) > Math.Abs(m_vDirection.Y))
                    {
                        m_vDirection.Y = 0;
                    }
                    else
                    {
                        m_vDirection.X = 0;
                    }

                    fLastTurn = 1;
                }
            }
            else
            {
                m_vDirection = m_vLastDirection;
            }

            m_vLastDirection = m_vDirection;
            fLastTurn -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            // update the standard anims
            UpdateForStandardAnims(gameTime);

            base.Update(gameTime);

            // These adjustments are added to the rectangle as base.Update leaves it, so they must
            // come after that call. When walking left, the box shifts 20 right and 30 down, then
            // shrinks to 40×100.
            if (m_GameSpriteAnimated.GetCurrentSeqNum() == (int)GameConstants.ANIM_POSITIONS.WALKING_LEFT)
            {
                m_colRect.X += 20;
                m_colRect.Y += 30;
                m_colRect.Width = 40;
                m_colRect.Height = 100;
            }


            // When walking right, a 60-pixel shift places the box further into the frame.
            if (m_GameSpriteAnimated.GetCurrentSeqNum() == (int)GameConstants.ANIM_POSITIONS.WALKING_RIGHT)
            {
                m_colRect.X += 60;
                m_colRect.Y += 30;
                m_colRect.Width = 40;
                m_colRect.Height = 100;
            }

            // Vertical walking uses a 40-pixel shift. Any other sequence, such as death, leaves
            // the rectangle as base.Update set it.
            if (m_GameSpriteAnimated.GetCurrentSeqNum() == (int)GameConstants.ANIM_POSITIONS.WALKING_DOWN ||
                m_GameSpriteAnimated.GetCurrentSeqNum() == (int)GameConstants.ANIM_POSITIONS.WALKING_UP)
            {
                m_colRect.X += 40;
                m_colRect.Y += 30;
                m_colRect.Width = 40;
                m_colRect.Height = 100;
            }
   
        }
        #endregion
    }
}
