using System;
using Microsoft.Xna.Framework;
using Telbemex.Core;
using Telbemex.GameObjects;
using Telbemex.GameObjects.Weapons.Bullets;
using Telbemex.Rendering;

namespace Telbemex.GameObjects.Chapter3Enemies
{
    /// <summary>
    /// Slow, large skeleton that chases the hero on one axis at a time like the Skeleton, takes
    /// more hits, hurts more on touch and now and then throws a dark fireball at the hero.
    /// </summary>
    class BigSkeleton : GameObject
    {
        #region Private Vars
        private float fLastTurn;
        private Vector2 m_vLastDirection;
        #endregion
        #region public vars
        public static SoundFXPlayer sfxSpawn;
        public static SoundFXPlayer sfxDeath;
        /// <summary>
        /// Static and created once, so every big skeleton shares one player for the throw sound.
        /// </summary>
        public static SoundFXPlayer sfxThrowFire;
        #endregion

        #region Constructor
        public BigSkeleton(Vector2 vInitialPos, GameMap theMap)
        {
            Initialize(vInitialPos, theMap);
        }
        #endregion

        #region Overrides
        public override void Initialize(Vector2 vInitialPos, GameMap theMap)
        {
            // Same layout as the skeleton sheet at 64x64: rows 0 to 3 walk up, left, down and
            // right, row 4 is the ten-frame death.
            int nFrameSize = 64;

            AnimInfo[] ai = new AnimInfo[5];
            ai[0].Initialize(new Rectangle(0, 0, nFrameSize * 4, nFrameSize), nFrameSize, nFrameSize, .1f);
            ai[1].Initialize(new Rectangle(0, nFrameSize, nFrameSize * 3, nFrameSize), nFrameSize, nFrameSize, .1f);
            ai[2].Initialize(new Rectangle(0, nFrameSize * 2, nFrameSize * 4, nFrameSize), nFrameSize, nFrameSize, .1f);
            ai[3].Initialize(new Rectangle(0, nFrameSize * 3, nFrameSize * 3, nFrameSize), nFrameSize, nFrameSize, .1f);
            ai[4].Initialize(new Rectangle(0, nFrameSize * 4, nFrameSize * 10, nFrameSize), nFrameSize, nFrameSize, .4f);
            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.BigSkeleSpriteSheet, ai, true, true);
            InitSpawnSFXPlayer(ref sfxSpawn, GameConstants.BigSkeleSpawnSoundPath, true, this);
            InitDeathSFXPlayer(ref sfxDeath, GameConstants.BigSkeleDeathSoundPath, true, this);
            if (sfxThrowFire == null)
            {
                sfxThrowFire = new SoundFXPlayer(GameConstants.BigSkeleThrowFire, true, 2);
            }
            m_fSpeed = GameConstants.BigSkeletonBaseSpeed;
            m_bMoving = false;
            // Three times the skeleton's health, matching its three times larger score value.
            m_nHealth = 15;
            m_nMaxHealth = 15;
            m_bHasDeathAnim = true;
            m_nValue = GameConstants.BigSkeletonScoreValue;
            m_fDeathDelay = 1.0f;
            m_nDamageDone = 5;
            fLastTurn = 0;
            m_bCanDropPowerup = true;
            AddSpawning(GameConstants.SpawningPath64x64, 320, 64, 64, 64, 0.5f);
            base.Initialize(vInitialPos, theMap);
        }

        public override void Update(GameTime gameTime)
        {
            ResetDirection();

            // The heading toward the hero is rechosen at most once a second; in between the last
            // heading is reused.
            if (fLastTurn < 0)
            {
                m_vDirection = m_Map.m_mHero.m_vPosition - m_vPosition;

                // Within 5 units the timer is not reset, so the check repeats each frame until the
                // hero moves off.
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

                    fLastTurn = 1;
                }
            }
            else
            {
                m_vDirection = m_vLastDirection;
            }

            m_vLastDirection = m_vDirection;
            fLastTurn -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            // About a 1 in 300 chance per update to throw a dark fireball at the hero's current
            // position: a flame of its own team, tinted dark, that flies up to 500 units.
            if (Program.theGame.m_gameRandomGen.Next(300) == 1 && !m_bDying && !m_bDead)
            {
                Flame fireball = new Flame();
                // The flame's own sound is skipped; the throw sound is played instead.
                fireball.bMakeSpawnSound = false;
                fireball.Initialize(m_vPosition, m_Map, 500f, m_Map.m_mHero.m_vPosition - m_vPosition, 2f, m_nTeam);
                fireball.m_GameSpriteAnimated.rgbaColor = Color.DarkViolet;
                fireball.m_Owner = this;
                m_Map.AddObject(fireball);
                sfxThrowFire.PlaySound();
            }

            // Speed grows by 0.001 per frame up to the cap, so a speed set above the cap by the
            // spawner drops to the cap on the first update.
            m_fSpeed += .001f;
            if (m_fSpeed > GameConstants.BigSkeletonMaxSpeed)
            {
                m_fSpeed = GameConstants.BigSkeletonMaxSpeed;
            }
            // update the standard anims
            UpdateForStandardAnims(gameTime);

            base.Update(gameTime);
        }
        #endregion
    }
}
