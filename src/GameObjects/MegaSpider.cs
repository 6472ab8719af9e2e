/*
 * A large enemy that walks toward the hero along one axis at a time, shoots slow goo at the hero,
 * and now and then releases a horde of small spiders around itself. Initialize sets up the five
 * animation rows, the sounds, health, score value and the firing cooldown, and only then calls the
 * base setup. Update picks a direction, runs the firing and horde rolls, and then hands over to
 * the standard animation update and the base GameObject update. The firing cooldown is static, so
 * every MegaSpider reads, decrements and resets the same timer.
 */
using System;
using Microsoft.Xna.Framework;
using Telbemex.Rendering;
using Telbemex.Core;
using Microsoft.Xna.Framework.Audio;
using Telbemex.GameObjects.Weapons;
using Telbemex.GameObjects.Weapons.Bullets;
using Telbemex.Levels;

namespace Telbemex.GameObjects
{
    class MegaSpider : GameObject
    {
        /// <summary>
        /// Seconds left before the direction may be re-aimed at the hero. While it is zero or
        /// positive, the last direction is reused.
        /// </summary>
        float fLastTurn;
        /// <summary>
        /// Direction from the previous frame, reused while the turn timer is still running.
        /// </summary>
        Vector2 m_vLastDirection;
        /// <summary>
        /// Seconds left before another horde may spawn. It starts at 0, so the first horde is
        /// allowed at once.
        /// </summary>
        float fSpawnCooldown;

        /// <summary>
        /// Static players shared by all instances and set up through the ref arguments in
        /// Initialize.
        /// </summary>
        public static SoundFXPlayer sfxSpawn;
        public static SoundFXPlayer sfxDeath;

        /// <summary>
        /// Static, so every living MegaSpider decrements it once per frame, and a shot from any of
        /// them resets it for all.
        /// </summary>
        public static float fFiringCooldown;

        /// <summary>
        /// A shot needs Next(nFireChance) to return exactly 1. With 200 that is a 1-in-200 roll on
        /// each frame after the cooldown has run out.
        /// </summary>
        public int nFireChance;

        public MegaSpider(Vector2 vInitialPos, GameMap theMap)
        {
            Initialize(vInitialPos, theMap);
        }

        public override void Initialize(Vector2 vInitialPos, GameMap theMap)
        {
            AnimInfo[] animDoorIdle = new AnimInfo[5];

            // Each of the five rows holds four 64x64 frames.
            int nSquareFrame = 64;
            // Row i starts at y = 64*i and spans 256 px, which is four frames. Only the final
            // argument differs between rows.
            animDoorIdle[0].Initialize(new Rectangle(0, 0, nSquareFrame * 4, nSquareFrame), nSquareFrame, nSquareFrame, 0.5f);
            animDoorIdle[1].Initialize(new Rectangle(0, nSquareFrame, nSquareFrame * 4, nSquareFrame), nSquareFrame, nSquareFrame, 0.6f);
            animDoorIdle[2].Initialize(new Rectangle(0, nSquareFrame*2, nSquareFrame * 4, nSquareFrame), nSquareFrame, nSquareFrame, 0.5f);
            animDoorIdle[3].Initialize(new Rectangle(0, nSquareFrame * 3, nSquareFrame * 4, nSquareFrame), nSquareFrame, nSquareFrame, 0.6f);
            animDoorIdle[4].Initialize(new Rectangle(0, nSquareFrame * 4, nSquareFrame * 4, nSquareFrame), nSquareFrame, nSquareFrame, 0.7f);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.MegaSpiderSpriteSheet, animDoorIdle, true, true);
            
            InitDeathSFXPlayer(ref sfxDeath, GameConstants.MegaSpiderDeathSound, true, this);
            InitSpawnSFXPlayer(ref sfxSpawn, GameConstants.MegaSpiderSpawnSound, true, this);

            m_fSpeed = 0.3F;
            m_bMoving = false;
            m_nHealth = 3000;
            m_nMaxHealth = 3000;
            m_bHasDeathAnim = true;
            m_fDeathDelay = 1.0f;
            m_nValue = GameConstants.MegaSpiderScoreValue;
            fLastTurn = 0;
            m_bCanDropPowerup = true;

            // Creating a new MegaSpider also resets the shared cooldown: 6 s in chapter 0 and 3 s
            // in later chapters.
            if ((theMap.m_nCurrentChapter == 0))
                fFiringCooldown = 6.0f;
            else
                fFiringCooldown = 3.0f;

            nFireChance = 200;
            AddSpawning(GameConstants.SpawningPath64x64, 64 * 5, 64, 64, 64, 0.5f);

            base.Initialize(vInitialPos, theMap);

            // Applied after base.Initialize, so the 0.1 raise sits on top of whatever layer the
            // base setup assigns.
            m_GameSpriteAnimated.fLayer += 0.1f;
        }

        public override void Update(GameTime gameTime)
        {
            ResetDirection();

            if (fLastTurn < 0)
            {
                // Worked example: hero at (100,40) and spider at (20,10) give (80,30). Because |X|
                // > |Y|, Y is zeroed, leaving (80,0) with no normalization. If the hero is within
                // 5 units, the raw vector is kept and the timer is not reset, so the direction is
                // recomputed on the next frame.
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
                    // Locks this axis choice for one second, because the timer is decremented each
                    // frame below.
                    fLastTurn = 1.0f;
                }
            }
            else
            {
                m_vDirection = m_vLastDirection;
            }


            if (fSpawnCooldown > 0)
            {
                fSpawnCooldown -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            }

            // When the condition fails for any reason, the else branch decrements the shared
            // cooldown, including while dead or dying.
            if (Program.theGame.m_gameRandomGen.Next(nFireChance) == 1 &&
                fFiringCooldown < 0 && !m_bDead && !m_bDying)
            {
                SpiderGoo spiderGoo = new SpiderGoo();

                Vector2 vDirectionToHero = m_Map.m_mHero.m_vPosition - m_vPosition;
                vDirectionToHero.Normalize();

                spiderGoo.Initialize(m_vPosition, m_Map, 600, vDirectionToHero, 3.0f, m_nTeam);
                spiderGoo.bFlyStraight = true;
                spiderGoo.m_nHealth = 25000;
                spiderGoo.m_nMaxHealth = 25000;
                spiderGoo.m_nDamageDone = 4;

                // Halved after Initialize, so it scales whatever speed the goo set up there.
                spiderGoo.m_fSpeed *= 0.5f;

                m_Map.AddObject(spiderGoo);

                if ((m_Map.m_nCurrentChapter == 0))
                    fFiringCooldown = 6.0f;
                else
                    fFiringCooldown = 3.0f;
            }
            else
            {
                fFiringCooldown -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            }

            // The 250-object cap is checked once before the loop, so the list can grow to as many
            // as 299 objects.
            if (m_Map.m_lstGameObjects.Count < 250 &&
                (Program.theGame.m_gameRandomGen.Next(300) == 1) && fSpawnCooldown <= 0)
            {
                SoundEffect sndHorde = Program.theGame.Content.Load<SoundEffect>(GameConstants.SpiderHordeSpawnSoundPath);
                sndHorde.Play();

                for (int i = 0; i < 50; ++i)
                {
                    // The offsets range from -32 to 31 on each axis. The shared
                    // GameConstants.vTemp is used as scratch before it is added to the position.
                    GameConstants.vTemp.X = Program.theGame.m_gameRandomGen.Next(64) - 32;
                    GameConstants.vTemp.Y = Program.theGame.m_gameRandomGen.Next(64) - 32;
                    GameObject pSpider = new MiniSpider(m_vPosition + GameConstants.vTemp, m_Map);
                    // Each mini spider gets a speed from 0.8 up to just under 1.8.
                    pSpider.m_fSpeed = 0.8f + (float)Program.theGame.m_gameRandomGen.NextDouble();
                    m_Map.AddObject(pSpider);
                    ((GameLevelLogic)m_Map.m_tmCurrent).m_nEnemiesAlive++;
                }

                fSpawnCooldown = GameConstants.MegaSpiderSpawnCooldown;
            }
            
            // Saved after any re-aim, so the next frame reuses this exact direction while the turn
            // timer is positive.
            m_vLastDirection = m_vDirection;

            fLastTurn -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            UpdateForStandardAnims(gameTime);
            
            base.Update(gameTime);
        }
    }
}
