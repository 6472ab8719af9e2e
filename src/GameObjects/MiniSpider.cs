/*
 * Defines a small enemy that walks toward the hero along one axis at a time and sometimes jumps
 * sideways. Update recomputes the heading from the hero's position about once a second, keeps only
 * the larger axis, and otherwise reuses the last heading. A random jump sets a perpendicular
 * vector and a distance that rises to 11 and falls back below zero; the spider is immune while
 * jumping. Draw shifts only the drawn sprite by that jump offset and then puts the sprite back at
 * the logical position. Explosions usually deal it no damage.
 */
using System;
using Telbemex.Rendering;
using Telbemex.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Telbemex.GameObjects.Effects;

namespace Telbemex.GameObjects
{
    class MiniSpider : GameObject
    {
        /// <summary>
        /// Countdown in seconds until the heading is recomputed; between turns it keeps going
        /// negative.
        /// </summary>
        float fLastTurn;
        Vector2 m_vLastDirection;
        bool m_bJumping;

        /// <summary>
        /// Unit vector perpendicular to the last heading; Draw scales it by m_fJumpDistance to lift
        /// the sprite off its shadow.
        /// </summary>
        Vector2 m_vJumpVector;
        float m_fJumpDistance;
        float m_fJumpDirection;

        public static SoundFXPlayer spiderDeathSfx = null;
        public static SoundFXPlayer spiderSpawnSfx = null;

        public MiniSpider(Vector2 vInitialPos, GameMap theMap)
        {
            Initialize(vInitialPos, theMap);

            m_vJumpVector = new Vector2();
        }

        public override void Initialize(Vector2 vInitialPos, GameMap theMap)
        {
            // Set up animations
            AnimInfo[] animInfo = new AnimInfo[5];
            animInfo[0].Initialize(new Rectangle(0, 0, 32, 8), 8, 8, 0.1f);
            animInfo[1].Initialize(new Rectangle(0, 8, 32, 8), 8, 8, 0.1f);
            animInfo[2].Initialize(new Rectangle(0, 16, 32, 8), 8, 8, 0.1f);
            animInfo[3].Initialize(new Rectangle(0, 24, 32, 8), 8, 8, 0.1f);
            animInfo[4].Initialize(new Rectangle(0, 32, 16, 8), 8, 8, 0.4f);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.MiniSpiderSpriteSheet, animInfo, true, true);

            InitDeathSFXPlayer(ref spiderDeathSfx, GameConstants.SpiderDeathSoundPath, false, this);
            InitSpawnSFXPlayer(ref spiderSpawnSfx, GameConstants.SpiderHordeSpawnSoundPath, false, this);

            // Setup variables
            m_fSpeed = GameConstants.fMiniSpiderSpeed;
            m_bMoving = false;
            m_nHealth = 15;
            m_nMaxHealth = 15;
            m_bHasDeathAnim = true;
            m_fDeathDelay = 1;
            m_nValue = GameConstants.MiniSpiderScoreValue;
            fLastTurn = 0;

            m_bCanDropPowerup = true;

            // Setup spawning effects
            AddSpawning(GameConstants.SpawningPath16x16, 80, 16, 16, 16, 0.5f);

            base.Initialize(vInitialPos, theMap);
        }

        public override void Update(GameTime gameTime)
        {
            ResetDirection();

            // Jump around a lot
            if (Program.theGame.m_gameRandomGen.Next(20) == 1 && m_bJumping != true &&
                m_vLastDirection.Length() > 0 )
            {
                // A jump needs a non-zero last heading so the perpendicular can be normalised; the
                // Next(20) == 1 roll gives a 1-in-20 chance per update.
                m_bJumping = true;
                // Swapping X and Y, then negating Y when X is positive, gives a perpendicular for
                // axis headings: (1,0) gives (0,-1), and (0,1) gives (1,0).
                m_vJumpVector.X = m_vLastDirection.Y;
                m_vJumpVector.Y = m_vLastDirection.X;

                if (m_vLastDirection.X > 0)
                    m_vJumpVector.Y *= -1;

                m_vJumpVector.Normalize();

                m_fJumpDistance = 0.0f;
                m_fJumpDirection = 1.0f;

                // Jump speed is a random 0 to 8 times the base speed; the non-jumping branch
                // restores the base speed.
                m_fSpeed = GameConstants.fMiniSpiderSpeed *
                    Program.theGame.m_gameRandomGen.Next(9);
            }

            // ERR STOP JUMPING DAMMIT!
            if (m_bDying == true || m_bDead == true) m_bJumping = false;

            if (m_bJumping == true)
            {
                m_bImmune = true;

                // The check runs before the step, so the update that first takes the distance
                // below zero still counts as jumping: 0 rises to 11, flips, falls to -1, and the
                // next update ends the jump.
                if (m_fJumpDistance < 0)
                    m_bJumping = false;

                // Bounce bounce bounce man
                m_fJumpDistance += 1.0f * m_fJumpDirection;

                // Turning only above 10 makes the peak offset 11 units.
                if (m_fJumpDistance > 10)
                    m_fJumpDirection *= -1;

                // Stop running animation
                m_GameSpriteAnimated.GetCurrentSeq().Stop();
            }
            else
            {
                m_bImmune = false;
                m_fSpeed = GameConstants.fMiniSpiderSpeed;
            }

            if (fLastTurn < 0)
            {
                // Once the countdown has run out, aim straight at the hero and keep only the
                // dominant axis; for example, an offset of (30, -12) becomes (30, 0).
                m_vDirection = m_Map.m_mHero.m_vPosition - m_vPosition;
                if (m_vDirection.Length() > 5)
                {
                    if (Math.Abs(m_vDirection.X) > Math.Abs(m_vDirection.Y))
                    {
                        // Get rid of the Y component
                        m_vDirection.Y = 0;
                    }
                    else
                    {
                        m_vDirection.X = 0;
                    }

                    // The countdown is reset only when a turn is taken, so within 5 units of the
                    // hero the direction is recomputed every update.
                    fLastTurn = 1.0f;
                }
            }
            else
            {
                m_vDirection = m_vLastDirection;
            }

            m_vLastDirection = m_vDirection;

            fLastTurn -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            UpdateForStandardAnims(gameTime);

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (m_bJumping)
            {
                // During a jump only the drawn position moves; the shadow is pinned to the logical
                // position.
                m_GameSpriteAnimated.vPosition = m_vPosition + m_vJumpVector * m_fJumpDistance;
                m_GameSpriteAnimated.m_bUseSpecialShadowPos = true;
                m_GameSpriteAnimated.m_vSpecialShadowPos = m_vPosition;
            }
            else
            {
                // Always reset this
                m_GameSpriteAnimated.m_bUseSpecialShadowPos = false;
            }
            // base.Draw runs with the jump offset applied, and the next line then restores the
            // logical position so the offset never persists.
            base.Draw(gameTime, spriteBatch);

            // Reset through copy
            m_GameSpriteAnimated.vPosition = m_vPosition;

        }

        public override int ComputeSpecialDamageModifier(GameObject gObj)
        {
            int modifier = 1;

            // Explosion and its subclasses deal no damage nine times in ten; Next(10) returns 1
            // one time in ten, which restores the modifier to 1.
            if (gObj.GetType().IsSubclassOf(typeof(Explosion)) ||
                gObj.GetType() == typeof(Explosion))
            {
                modifier = 0;

                int rand = Program.theGame.m_gameRandomGen.Next(10);

                if (rand == 1)
                    modifier = 1;
            }

            return modifier;
        }
    }
}
