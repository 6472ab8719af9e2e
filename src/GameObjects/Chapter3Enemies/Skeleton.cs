/*
 * Defines a skeleton enemy that re-aims at the hero along a single axis once per second of game
 * time, and speeds up slightly each update up to a cap. Initialize builds the 32-pixel sprite
 * rows, hooks the two sound players shared by all skeletons, sets the combat stats and calls the
 * base initializer last. Update settles the direction and speed, then hands off to the standard
 * animation update and base.Update.
 */
using System;
using Microsoft.Xna.Framework;
using Telbemex.Core;
using Telbemex.GameObjects;
using Telbemex.Rendering;

namespace Telbemex.GameObjects.Chapter3Enemies
{
    class Skeleton : GameObject
    {
        #region Private Vars
        private float fLastTurn;
        private Vector2 m_vLastDirection;
        #endregion
        #region public vars
        /// <summary>
        /// Static, so every skeleton shares one spawn player and one death player;
        /// InitSpawnSFXPlayer and InitDeathSFXPlayer receive them by ref.
        /// </summary>
        public static SoundFXPlayer sfxSpawn;
        public static SoundFXPlayer sfxDeath;
        #endregion

        #region Constructor
        public Skeleton(Vector2 vInitialPos, GameMap theMap)
        {
            Initialize(vInitialPos, theMap);
        }
        #endregion

        #region Overrides
        public override void Initialize(Vector2 vInitialPos, GameMap theMap)
        {
            // Five strips of 32×32 frames. Rows 0 to 3 hold 4, 3, 4 and 3 frames at 0.1 each, and
            // row 4 holds ten frames at 0.4.
            AnimInfo[] ai = new AnimInfo[5];
            ai[0].Initialize(new Rectangle(0, 0, 32 * 4, 32), 32, 32, .1f);
            ai[1].Initialize(new Rectangle(0, 32, 32 * 3, 32), 32, 32, .1f);
            ai[2].Initialize(new Rectangle(0, 64, 32 * 4, 32), 32, 32, .1f);
            ai[3].Initialize(new Rectangle(0, 96, 32 * 3, 32), 32, 32, .1f);
            ai[4].Initialize(new Rectangle(0, 128, 32 * 10, 32), 32, 32, .4f);
            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.SkeleSpriteSheet, ai, true, true);
            InitSpawnSFXPlayer(ref sfxSpawn, GameConstants.SkeleSpawnSoundPath, true, this);
            InitDeathSFXPlayer(ref sfxDeath, GameConstants.SkeleDeathSoundPath, true, this);
            m_fSpeed = GameConstants.SkeletonBaseSpeed;
            m_bMoving = false;
            m_nHealth = 5;
            m_nMaxHealth = 5;
            m_bHasDeathAnim = true;
            m_nValue = GameConstants.SkeletonScoreValue;
            m_fDeathDelay = 1.0f;
            m_nDamageDone = 3;
            fLastTurn = 0;
            m_bCanDropPowerup = true;
            AddSpawning(GameConstants.SpawningPath32x32, 160, 32, 32, 32, 0.5f);
            // Called last, after all of this class's fields are set.
            base.Initialize(vInitialPos, theMap);
        }

        public override void Update(GameTime gameTime)
        {
            ResetDirection();

            // Re-aims only when the turn timer has run out. Between turns the previous direction
            // is reused, so movement stays straight.
            if (fLastTurn < 0)
            {
                // update enemy plansv vectors
                m_vDirection = m_Map.m_mHero.m_vPosition - m_vPosition;

                // Within 5 units the raw offset is kept and the timer is not reset, so the check
                // repeats on the next frame.
                if (m_vDirection.Length() > 5)
                {
                    // Keeps only the larger axis so the skeleton never moves diagonally. For
                    // example, offset (30, -10) becomes (30, 0), and a tie zeroes X.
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

            // Grows by 0.001 per Update call rather than per second, so the ramp depends on how
            // often Update runs. It is capped at JohnnyMaxSpeed.
            m_fSpeed += .001f;
            if(m_fSpeed > GameConstants.JohnnyMaxSpeed)
            {
                m_fSpeed = GameConstants.JohnnyMaxSpeed;
            }
            // update the standard anims
            UpdateForStandardAnims(gameTime);

            base.Update(gameTime);
        }
        #endregion
    }
}
