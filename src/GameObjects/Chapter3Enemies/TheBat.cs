/*
 * Defines a flying enemy that chases the hero along one axis at a time and keeps dropping Skeleton
 * enemies into the map. Initialize sets up the sprite sheet, shared sounds, stats and spawn
 * effect, then hands off to the base object. Update re-aims about once a second and keeps the
 * previous heading in between. It then runs the skeleton timer, lets the base update run and trims
 * the collision box to the body.
 */
using System;
using Microsoft.Xna.Framework;
using Telbemex.Rendering;

namespace Telbemex.GameObjects.Chapter3Enemies
{
    class TheBat : GameObject
    {
        /// <summary>
        /// Seconds left before the bat may re-aim; once this goes below zero, a new heading toward
        /// the hero is taken.
        /// </summary>
        private float fLastTurn;
        private Vector2 m_vLastDirection;

        public static Core.SoundFXPlayer sfxDeath;
        public static Core.SoundFXPlayer sfxSpawn;
        public float fTimeTillSpawn;
        /// <summary>
        /// Shared by every bat: it is the number of seconds between skeleton drops and the value
        /// fTimeTillSpawn is reset to.
        /// </summary>
        public static float fSpawnTime = 1.0f;

        public TheBat(Vector2 vInitialPos, GameMap theMap)
        {
            Initialize(vInitialPos, theMap);
        }

        public override void Initialize(Vector2 vInitialPos, GameMap theMap)
        {
            AnimInfo[] animInfoBat = new AnimInfo[5];

            const int nBatWidth = 128;  // in the XNA sheet, each frame is 128x128
            const int nBatHeight = 128;
            // Each sheet row is one animation strip: rows 0 to 3 hold three 128x128 frames at 0.3
            // seconds each, and row 4 holds five frames at 0.7 seconds each.
            animInfoBat[0].Initialize(new Rectangle(0, nBatHeight * 0, nBatWidth * 3, nBatHeight), nBatWidth, nBatHeight, 0.3f);
            animInfoBat[1].Initialize(new Rectangle(0, nBatHeight * 1, nBatWidth * 3, nBatHeight), nBatWidth, nBatHeight, 0.3f);
            animInfoBat[2].Initialize(new Rectangle(0, nBatHeight * 2, nBatWidth * 3, nBatHeight), nBatWidth, nBatHeight, 0.3f);
            animInfoBat[3].Initialize(new Rectangle(0, nBatHeight * 3, nBatWidth * 3, nBatHeight), nBatWidth, nBatHeight, 0.3f);
            animInfoBat[4].Initialize(new Rectangle(0, nBatHeight * 4, nBatWidth * 5, nBatHeight), nBatWidth, nBatHeight, 0.7f);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.BatSheet, animInfoBat, true, true);

            InitSpawnSFXPlayer(ref sfxSpawn, GameConstants.BatSpawnSound, true, this);
            InitDeathSFXPlayer(ref sfxDeath, GameConstants.BatDeathSound, true, this);

            m_fSpeed = 1.0f;
            m_bMoving = false;
            m_nHealth = 2000;
            m_nMaxHealth = 2000;
            m_bHasDeathAnim = true;
            m_fDeathDelay = 1.0f;
            m_nValue = GameConstants.Johnny6ScoreValue;
            fTimeTillSpawn = fSpawnTime;
            fLastTurn = 0;
            m_bCanDropPowerup = true;

            AddSpawning(GameConstants.SpawningPath64x64, 320, 64, 64, 64, 0.5f);

            base.Initialize(vInitialPos, theMap);
            m_GameSpriteAnimated.fLayer = GameConstants.fFlyingLayer;
        }

        public override void Update(GameTime gameTime)
        {
            ResetDirection();

            // The heading toward the hero is snapped to its larger axis, so an offset of (30, -10)
            // becomes (30, 0). Within 5 pixels the timer is not reset, so the bat retries every
            // frame with the raw offset.
            if (fLastTurn < 0)
            {
                m_vDirection = m_Map.m_mHero.m_vPosition - m_vPosition;
                if (m_vDirection.Length() > 5)
                {
                    if (Math.Abs(m_vDirection.X) > Math.Abs(m_vDirection.Y))
                    {
                        m_vDirection.Y = 0;
                    }
                    else
                    {
                        m_vDirection.X = 0;
                    }
                    fLastTurn = 1.0f;
                }
            }
            else
            {
                m_vDirection = m_vLastDirection;
            }

            // The countdown only runs in the else branch, so a skeleton appears on the first frame
            // the timer is zero or less, and the timer then restarts at fSpawnTime.
            if (fTimeTillSpawn <= 0)
            {
                m_Map.AddObject(new Skeleton(m_vPosition, m_Map));
                fTimeTillSpawn = fSpawnTime;
                // Spawned skeletons are added to the alive count so the level's wave and
                // completion checks include them. The cast throws unless the current timeline
                // object is a GameLevelLogic.
                ((Levels.GameLevelLogic)m_Map.m_tmCurrent).m_nEnemiesAlive++;
            }
            else
            {
                fTimeTillSpawn -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            }

            m_vLastDirection = m_vDirection;
            fLastTurn -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            UpdateForStandardAnims(gameTime);

            base.Update(gameTime);

            //update the hitbox to match the body
            m_colRect.Width = 45;
            // This runs after base.Update each frame and shrinks the box to a 45x30 area, shifted
            // 45 right and 40 down from where the box stood at that point.
            m_colRect.X += 45;
            m_colRect.Y += 40;
            m_colRect.Height = 30;
        }
    }
}
