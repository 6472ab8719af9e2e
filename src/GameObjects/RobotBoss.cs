/*
 * Defines the boss: it chases the hero one axis at a time and speeds up as its health drops. On a
 * repeating timer it stops, plays a taunt and spawns waves of Johnny5 enemies, adding them to the
 * level's live-enemy count. When dying it swaps to a separate death sprite, waits on the last
 * frame for a delay and only then marks itself dead. The constructor stores the level after
 * Initialize, and Update uses it when spawning.
 */
using System;
using Telbemex.Rendering;
using Telbemex.Core;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Telbemex.Levels;

namespace Telbemex.GameObjects
{
    class RobotBoss : GameObject
    {
        float fLastTurn;
        Vector2 m_vLastDirection;
        /// <summary>
        /// Swapped in for m_GameSpriteAnimated once dying begins.
        /// </summary>
        GameSpriteAnimated m_DeathAnimation;

        /// <summary>
        /// Seconds until the next wave; in its last two seconds the boss halts and taunts.
        /// </summary>
        float fSpawnTimer;

        public static SoundFXPlayer sfxSpawn;
        public static SoundFXPlayer sfxDeath;
        /// <summary>
        /// Per instance, unlike the static spawn and death players.
        /// </summary>
        public SoundFXPlayer sfSpawnMore;

        public GameLevelLogic m_currentLevel;
       
        public RobotBoss(Vector2 vInitialPos, GameMap theMap, GameLevelLogic level)
        {
            Initialize(vInitialPos, theMap);
            m_currentLevel = level;
            m_bAvoidSpecialDamage = true;
        }

        public override void Initialize(Vector2 vInitialPos, GameMap theMap)
        {
            AnimInfo[] Walk = new AnimInfo[4];

            int nWidthPerAnimStep = 128;
            int nHeightPerAnimStep = 128;

            // Four rows, each 512 wide, giving four 128-pixel frames per row.
            Walk[0].Initialize(new Rectangle(0, 0, 512, 128), nWidthPerAnimStep, nHeightPerAnimStep, 0.4f);
            Walk[1].Initialize(new Rectangle(0, 128, 512, 128), nWidthPerAnimStep, nHeightPerAnimStep, 0.4f);
            Walk[2].Initialize(new Rectangle(0, 256, 512, 128), nWidthPerAnimStep, nHeightPerAnimStep, 0.4f);
            Walk[3].Initialize(new Rectangle(0, 384, 512, 128), nWidthPerAnimStep, nHeightPerAnimStep, 0.4f);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.RobotBossSpriteSheet, Walk, true, true);

            AnimInfo[] Death = new AnimInfo[1];
            // One row 1792 wide, which at 128 pixels a frame gives 14 frames.
            Death[0].Initialize(new Rectangle(0, 0, 1792, 128), nWidthPerAnimStep, nHeightPerAnimStep, 3.0f);
            m_DeathAnimation = new GameSpriteAnimated();
            m_DeathAnimation.Initialize(GameConstants.RobotBossDeadSpriteSheet, Death, true, true);

            InitSpawnSFXPlayer(ref sfxSpawn, GameConstants.RobotBossSpawn, true, this);
            InitDeathSFXPlayer(ref sfxDeath, GameConstants.RobotBossDeath, true, this);
            sfSpawnMore = new SoundFXPlayer(GameConstants.RobotBossTaunt, false, 1);

            m_fSpeed = 0.8f;
            m_bMoving = false;
            m_nHealth = 10000;
            m_nMaxHealth = 10000;
            m_bHasDeathAnim = true;
            m_nValue = GameConstants.BossScoreValue;
            fLastTurn = 0;
            m_bCanDropPowerup = true;
            
            base.Initialize(vInitialPos, theMap);

            // Set after base.Initialize, so these values are the ones in effect.
            m_fDeathDelay = 5.0f;

            fSpawnTimer = 5.0f;

            m_bAvoidSpecialDamage = true;

            m_bIsBoss = true;

            m_GameSpriteAnimated.fLayer = GameConstants.fBossLayer;
        }

        public override void Update(GameTime gameTime)
        {
            if(m_bDying && m_bHasDeathAnim)
            {
                // replace the sprite with the death animation
                m_GameSpriteAnimated = m_DeathAnimation;

                m_bMoving = false;

                // Only once the last frame is reached does the sequence stop and the delay count
                // down. The check comes before the decrement, so m_bDead is set on the first frame
                // after the delay reaches zero.
                if (m_GameSpriteAnimated.GetCurrentSeq().m_nCurrentFrame == 
                    m_GameSpriteAnimated.GetCurrentSeq().m_nTotalFrames - 1)
                {
                    m_GameSpriteAnimated.GetCurrentSeq().Stop();

                    if(m_fDeathDelay <= 0.0f)
                    {
                        m_bDead = true;
                    }
                    m_fDeathDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
                
                m_GameSpriteAnimated.VPosition = m_vPosition;
                m_GameSpriteAnimated.Update(gameTime);
            }
            else
            if (m_bDying)
            {
                // Dying without a death animation ends at once.
                m_bDead = true;       
            }
            else
            {
                // Get a new direction to go in
                ResetDirection();

                if (fLastTurn < 0)
                {
                    // this is the standard AI -
                    // move straight towards player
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
                        fLastTurn = 1;
                    }
                }
                else
                {
                    // maintain direction of travel
                    m_vDirection = m_vLastDirection;
                }

                m_vLastDirection = m_vDirection;
                fLastTurn -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                // update animations and other things
                UpdateForStandardAnims(gameTime);

                // In the two seconds before a wave the boss stands still, and PlaySound is called
                // on each of those frames. Otherwise speed is 0.1 at full health and rises
                // linearly to 1.1 at zero; at 5000 of 10000 it is 0.6. The float cast avoids
                // integer division.
                if (fSpawnTimer < 2f)
                {
                    sfSpawnMore.PlaySound();
                    m_fSpeed = 0f;
                }
                else
                {
                    // boss gets faster as health lowers
                    m_fSpeed = (1f - (float)m_nHealth / m_nMaxHealth) * 1f + 0.1f;
                }

                // spawn more J5s
                if (fSpawnTimer <= 0)
                {
                    // Spawns alternate sides: even i go left by 64 + 16i, odd i go right. For
                    // example, i=0 lands at -64, i=1 at +80 and i=9 at +208.
                    for (int i = 0; i < 10; i++)
                    {
                        Johnny5 j5 = null;
                        if (i % 2 == 0)
                        {
                            j5 = new Johnny5(new Vector2(m_vPosition.X - 64 - (16 * i), m_vPosition.Y), m_Map);
                            m_Map.AddObject(j5);
                        }
                        else
                        {
                            j5 = new Johnny5(new Vector2(m_vPosition.X + 64 + (16 * i), m_vPosition.Y), m_Map);
                            m_Map.AddObject(j5);
                        }
                        j5.m_fSpeed = 1f;
                    }
                    // Keeps the level's count in step with the ten objects just added.
                    m_currentLevel.m_nEnemiesAlive += 10;

                    // Below half health (under 5000, by integer division) a second set of ten
                    // spawns above and below.
                    if (m_nHealth < m_nMaxHealth / 2)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            Johnny5 j5 = null;
                            if (i % 2 == 0)
                            {
                                j5 = new Johnny5(new Vector2(m_vPosition.X, m_vPosition.Y - 64 - (16 * i)), m_Map);
                                m_Map.AddObject(j5);
                            }
                            else
                            {
                                j5 = new Johnny5(new Vector2(m_vPosition.X, m_vPosition.Y + 64 + (16 * i)), m_Map);
                                m_Map.AddObject(j5);
                            }
                            j5.m_fSpeed = 1f;
                        }
                        m_currentLevel.m_nEnemiesAlive += 10;
                    }
                    // The timer restarts at 6 seconds, or 4 below a third of max health (10000/3 =
                    // 3333).
                    fSpawnTimer = 6;

                    if (m_nHealth < m_nMaxHealth / 3)
                    {
                        fSpawnTimer = 4;
                    }
                }

                // update timer
                else
                {
                    // Counts down only on frames without a wave.
                    fSpawnTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
            }

            // Runs for every branch, including the dying ones.
            base.Update(gameTime);

            // Overrides the collision rectangle after base.Update each frame: 45 wide, 100 tall
            // and shifted 32 right of where the base left it.
            m_colRect.Width = 45;
            m_colRect.X += 32;
            m_colRect.Height = 100;
        }
    }
}
