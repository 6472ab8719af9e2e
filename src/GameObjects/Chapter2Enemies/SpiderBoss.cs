/*
 * Runs a boss as a five-state machine. It enters in DROPPING, settles into IDLE, sometimes
 * switches to DRIPPING to release goo, and when it collides while IDLE it goes through SPAWNING to
 * reappear somewhere else and drop again, until dying forces DEAD. Update advances only the
 * current state's animation and rolls a random number each IDLE frame to summon smaller spiders.
 * HandleCollision chooses where the next appearance happens, and Draw picks the sprite that
 * matches the state. Update and HandleCollision share fMiddleTime and bIsAtMiddle, so hops to the
 * map middle alternate with hops near the player.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Telbemex.GameObjects.Chapter2Enemies
{
    class SpiderBoss : GameObject
    {

        /// <summary>
        /// Both Update and Draw switch on this value. DROPPING is the starting state, and Update
        /// sets DEAD on every frame while the dying flag is up.
        /// </summary>
        enum SpiderBossState { DROPPING, IDLE, SPAWNING, DRIPPING, DEAD};
        Rendering.GameSpriteAnimated m_IdleAnim;
        Rendering.GameSpriteAnimated m_DripAnim;
        Rendering.GameSpriteAnimated m_DropAnim;
        Rendering.GameSpriteAnimated m_DeathAnim;
        SpiderBossState spsCurrent;
        /// <summary>
        /// Where the body sprite is drawn during DROPPING. Draw pins the shadow to m_vPosition,
        /// which also drives collision and spawning, so the two positions can differ.
        /// </summary>
        Vector2 m_vDroppingPosition;
        /// <summary>
        /// Amount subtracted from the drawn Y on each DROPPING Update while the drop position is
        /// more than one unit from m_vPosition.
        /// </summary>
        float m_fDropRate;
        /// <summary>
        /// Seconds to hold the last drop frame before switching to IDLE: 1.0 for the first entrance
        /// and 1.5 for every later one.
        /// </summary>
        float m_fDropTimer;
        Levels.Chapter2.Chapter2Utils m_utils;
        bool bBackToMiddle;
        /// <summary>
        /// Set true after a hop to (320, 240) and cleared by the next hop near the player;
        /// HandleCollision uses it to choose which hop to make.
        /// </summary>
        bool bIsAtMiddle;
        /// <summary>
        /// Seconds spent in IDLE and DRIPPING since the last landing, reset on the switch from
        /// DROPPING to IDLE. HandleCollision needs more than one second of it before leaving the
        /// middle.
        /// </summary>
        float fMiddleTime;
        /// <summary>
        /// Target of the next SPAWNING hop. It starts at the middle point and HandleCollision
        /// overwrites it before each hop.
        /// </summary>
        Vector2 m_vNextSpawnPosition;
        /// <summary>
        /// Seconds the drip animation holds on its last frame before the goo is released and the
        /// boss returns to IDLE.
        /// </summary>
        float m_fDripTimer;

        /// <summary>
        /// Static, so one player per sound is shared by all SpiderBoss instances. Initialize passes
        /// it by ref so the helper can assign the shared field.
        /// </summary>
        public static Core.SoundFXPlayer sfxSpawn;
        public static Core.SoundFXPlayer sfxDeath;

        public SpiderBoss(Vector2 vInitialPos, GameMap theMap)
        {
            Initialize(vInitialPos, theMap);
        }

        void InitIdleAnim()
        {
            Rendering.AnimInfo[] animInfo = new Rendering.AnimInfo[1];
            // A 512-wide strip of 128x128 frames over 1.5 s. The four-argument AnimInfo.Initialize
            // clears m_bPlayOnce, so the sequence loops.
            animInfo[0].Initialize(new Rectangle(0, 0, 512, 128), 128, 128, 1.5f);
            m_IdleAnim = new Telbemex.Rendering.GameSpriteAnimated();
            m_IdleAnim.Initialize(GameConstants.SpiderBossIdle, animInfo, true, true);
            m_IdleAnim.fLayer = GameConstants.fBossLayer;
        }

        void InitDropAnim()
        {
            Rendering.AnimInfo[] animInfo = new Rendering.AnimInfo[1];
            // A wider 640-wide strip played over 2.5 s. DROPPING holds on its last frame, so this
            // length sets how long an entrance takes.
            animInfo[0].Initialize(new Rectangle(0, 0, 640, 128), 128, 128, 2.5f);
            m_DropAnim = new Telbemex.Rendering.GameSpriteAnimated();
            m_DropAnim.Initialize(GameConstants.SpiderBossEnter, animInfo, true, true);
            m_DropAnim.fLayer = GameConstants.fBossLayer;
            
        }

        void InitGooAnim()
        {
            Rendering.AnimInfo[] animInfo = new Rendering.AnimInfo[1];
            // Same strip size and timing as the idle animation. DRIPPING releases goo only after
            // this sequence reaches its last frame.
            animInfo[0].Initialize(new Rectangle(0, 0, 512, 128), 128, 128, 1.5f);
            m_DripAnim = new Telbemex.Rendering.GameSpriteAnimated();
            m_DripAnim.Initialize(GameConstants.SpiderBossDrip, animInfo, true, true);
            m_DripAnim.fLayer = GameConstants.fBossLayer;
        }

        void InitDeathAnim()
        {
            Rendering.AnimInfo[] animInfo = new Rendering.AnimInfo[1];
            animInfo[0].Initialize(new Rectangle(0, 0, 1280, 128), 128, 128, 1.6f);
            m_DeathAnim = new Telbemex.Rendering.GameSpriteAnimated();
            m_DeathAnim.Initialize(GameConstants.SpiderBossDeath, animInfo, true, true);
            // Unlike the other boss animations, the death animation sits on the walking layer.
            m_DeathAnim.fLayer = GameConstants.fWalkingLayer;
            
        }

        public override void Initialize(Vector2 vInitialPos, GameMap theMap)
        {
            InitSpawnSFXPlayer(ref sfxSpawn, GameConstants.SpiderBossSpawnSnd, true, this);
            InitDeathSFXPlayer(ref sfxDeath, GameConstants.SpiderBossDeathSnd, true, this);

            m_fSpeed = 0f; // not using this
            m_bMoving = false; // won't move
            m_bHasDeathAnim = true; // play the anim
            m_fDeathDelay = 4; // how long to play the death anim
            m_nValue = GameConstants.BossScoreValue; // what kind of loot to give
            m_bCanDropPowerup = false;

            InitIdleAnim();
            InitDropAnim();
            InitGooAnim();
            InitDeathAnim();

            // Health and the fields below are assigned after base.Initialize, so any values it
            // writes to them are replaced by these.
            base.Initialize(vInitialPos, theMap);
            m_nHealth = 50000;
            m_nMaxHealth = 50000;
            spsCurrent = SpiderBossState.DROPPING;

            // The drop position starts on the spawn point, so the first DROPPING frame draws the
            // body over its shadow.
            m_vDroppingPosition = new Vector2(vInitialPos.X, vInitialPos.Y);
            m_fDropRate = 0.5f;
            m_fDropTimer = 1.0f;
            m_fDripTimer = 1.0f;

            m_utils = new Telbemex.Levels.Chapter2.Chapter2Utils();

            m_SpawningAnimation = new Telbemex.Rendering.GameSpriteAnimated();
            Rendering.AnimInfo[] animInfo = new Rendering.AnimInfo[1];
            // Spawn effect: a 320x64 region cut into 64x64 frames over 0.5 s. SPAWNING waits for
            // its last frame before moving the boss.
            animInfo[0].Initialize(new Rectangle(0, 0, 320, 64), 64, 64, 0.5f);
            m_SpawningAnimation.Initialize(GameConstants.SpawningPath64x64, animInfo, true, true);

            // (320, 240) is the same middle point HandleCollision uses for its first hop.
            m_vNextSpawnPosition = new Vector2(320, 240);

            m_bIsBoss = true;
            m_bAvoidSpecialDamage = true;
            bIsAtMiddle = false;
            bBackToMiddle = false;

            m_nDamageDone = 20;
        }

        public override void Update(GameTime gameTime)
        {
            ResetDirection();

            // While dying, the state is forced to DEAD on every frame and the death delay counts
            // down from 4 s. The DEAD case sets m_bDead once the delay falls below zero.
            if (m_bDying)
            {
                spsCurrent = SpiderBossState.DEAD;
                m_fDeathDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            }

            // Only IDLE and DRIPPING add to fMiddleTime, so time spent dropping or spawning does
            // not count toward HandleCollision's one-second wait.
            if (spsCurrent == SpiderBossState.IDLE 
                || spsCurrent == SpiderBossState.DRIPPING)
                fMiddleTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Draw tints the current sprite while this is positive.
            if (m_fFlashTime > 0)
                m_fFlashTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            switch (spsCurrent)
            {
                case SpiderBossState.IDLE:

                    m_IdleAnim.Update(gameTime);

                    // wait around for a while, every so often, there is a chance some minis will
                    // drop on your head
                    int x = Program.theGame.m_gameRandomGen.Next(900);
                    // Next(900) yields 0 to 899, and the same x is tested against three separate
                    // ranges. Values 0 to 9 (10 in 900 per frame) drop minis, 51 and 52 (2 in 900)
                    // start dripping, and 61 to 68 (8 in 900) add two mega spiders. The mini swarm
                    // also needs fewer than 250 objects on the map.
                    if (x < 10
                        && (m_Map.m_lstGameObjects.Count < 250))
                    {
                        // drop a swarm of minis around the boss
                        for (int i = 0; i < 30; i++)
                        {
                            // Each mini appears at an offset of −40 to 39 on each axis from the
                            // boss, with a speed from 0.8 up to but not including 1.8.
                            GameConstants.vTemp.X = Program.theGame.m_gameRandomGen.Next(
                                80) - 40;
                            GameConstants.vTemp.Y = Program.theGame.m_gameRandomGen.Next(80) - 40;
                            GameObject obj = new MiniSpider(m_vPosition + GameConstants.vTemp, m_Map);
                            obj.m_fSpeed = 0.8f
                                + (float)Program.theGame.m_gameRandomGen.NextDouble();
                            m_Map.AddObject(obj);
                        }
                    }

                    if (x > 50 && x < 53)
                        spsCurrent = SpiderBossState.DRIPPING;

                    if (x > 60 && x < 69)
                    {
                        // Each of the two MegaSpiders gets its own random index into the
                        // Chapter2Utils spawn points, so both can land on the same point. Both
                        // have nFireChance 500.
                        int z = Program.theGame.m_gameRandomGen.Next(m_utils.SpawnPoints);
                        MegaSpider ms = new MegaSpider(m_utils.vChapter2SpawnPoints[z], m_Map);
                        ms.nFireChance = 500;

                        m_Map.AddObject(ms);

                        z = Program.theGame.m_gameRandomGen.Next(m_utils.SpawnPoints);
                        ms = new MegaSpider(m_utils.vChapter2SpawnPoints[z], m_Map);
                        ms.nFireChance = 500;
                        z = Program.theGame.m_gameRandomGen.Next(m_utils.SpawnPoints);
                        m_Map.AddObject(ms);

                    }

                    break;
                case SpiderBossState.DRIPPING:
                    m_DripAnim.Update(gameTime);
                    // The drip sequence is stopped on its last frame and held there while
                    // m_fDripTimer runs down. The timer is checked before it is decremented, so a
                    // 1.0 start holds for about one second.
                    if (m_DripAnim.IsLastFrameInSeq())
                    {
                        m_DripAnim.GetCurrentSeq().Stop();
                        if (m_fDripTimer <= 0f)
                        {
                            // On release the boss goes back to IDLE, the timer is re-armed, and
                            // the sequence is rewound and restarted so the next drip begins at
                            // frame 0.
                            spsCurrent = SpiderBossState.IDLE;
                            m_fDripTimer = 1.0f;
                            m_DripAnim.GetCurrentSeq().Play();
                            m_DripAnim.GetCurrentSeq().m_nCurrentFrame = 0;

                            // Three goo bullets sit side by side at X offsets −20, −10 and 0, 120
                            // units below the boss, heading straight down (0, 1). They are owned
                            // by the boss and on its team.
                            for (int i = 0; i < 3; i++)
                            {
                                Weapons.Bullets.SpiderGoo obj = new Telbemex.GameObjects.Weapons.Bullets.SpiderGoo();
                                obj.Initialize(new Vector2(m_vPosition.X - 20 + (i * 10), m_vPosition.Y + 120),
                                    m_Map, 500, new Vector2(0, 1), 1f, m_nTeam);
                                obj.m_Owner = this;
                                m_Map.AddObject(obj);
                            }
                        }

                        m_fDripTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                    }
                    break;
                case SpiderBossState.DROPPING:
                    // The drawn Y is lowered by m_fDropRate only while the drop position is more
                    // than one unit from m_vPosition.
                    if ((m_vPosition - m_vDroppingPosition).Length() > 1f)
                        m_vDroppingPosition.Y -= m_fDropRate;

                    // The drop uses the same hold-on-last-frame pattern as the drip. When the
                    // timer expires, the state becomes IDLE and fMiddleTime restarts, so the
                    // one-second count begins at landing.
                    if (m_DropAnim.IsLastFrameInSeq())
                    {
                        m_DropAnim.GetCurrentSeq().Stop();
                        if (m_fDropTimer <= 0f)
                        {
                            spsCurrent = SpiderBossState.IDLE;
                            fMiddleTime = 0;
                            m_fDropTimer = 1.5f; // wait a little bit before playing anim
                            m_DropAnim.GetCurrentSeq().m_nCurrentFrame = 0;
                            m_DropAnim.GetCurrentSeq().Play();
                        }
                        m_fDropTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                    }
                    m_DropAnim.Update(gameTime);
                    break;
                case SpiderBossState.SPAWNING:
                    m_SpawningAnimation.Update(gameTime);
                    // At the end of the spawn effect, the effect is rewound for its next use, the
                    // boss and its drop position move to the chosen point, and DROPPING begins
                    // with the spawn sound.
                    if (m_SpawningAnimation.IsLastFrameInSeq())
                    {
                        m_SpawningAnimation.GetCurrentSeq().m_nCurrentFrame = 0;
                        m_vPosition = m_vNextSpawnPosition;
                        m_vDroppingPosition = m_vPosition;
                        spsCurrent = SpiderBossState.DROPPING;
                        sndSpawn.PlaySound();
                    }
                    break;
                case SpiderBossState.DEAD:
                    // m_bDead is set once the delay drops below zero. The death animation advances
                    // only until its last frame, so it holds that frame for the rest of the delay.
                    if (m_fDeathDelay < 0)
                    {
                        m_DeathAnim.GetCurrentSeq().Stop();
                        m_bDead = true;
                    }
                    if (!m_DeathAnim.IsLastFrameInSeq())
                        m_DeathAnim.Update(gameTime);
                    break;
                default:
                    break;
            }

            /* Override collision rects */
            m_colRect.X = (int)m_vPosition.X - 22;
            m_colRect.Y = (int)m_vPosition.Y - 20;
            m_colRect.Width = 50;
            m_colRect.Height = 40;
        }

        public override void HandleCollision(GameObject gOther)
        {
            // Each collision while idle sends the boss somewhere new: out of the middle, it
            // teleports to (320, 240); in the middle, after more than one second there, it
            // teleports to a point from GenerateSpawnAroundPlayer.
            if (bIsAtMiddle)
            {
                // fMiddleTime is cleared only on landing, so this leg needs more than a second of
                // IDLE or DRIPPING after arriving at the middle. A collision in any state other
                // than IDLE moves nothing.
                if (fMiddleTime > 1f && spsCurrent == SpiderBossState.IDLE)
                {
                    m_vNextSpawnPosition = m_Map.GenerateSpawnAroundPlayer();
                    spsCurrent = SpiderBossState.SPAWNING;
                    bIsAtMiddle = false;
                }
            }
            else
            {
                if (spsCurrent == SpiderBossState.IDLE)
                {
                    bIsAtMiddle = true;
                    m_vNextSpawnPosition.X = 320;
                    m_vNextSpawnPosition.Y = 240;
                    spsCurrent = SpiderBossState.SPAWNING;
                }
            }
            // Base collision handling runs in every state, after the hop decision.
            base.HandleCollision(gOther);
        }

        public override void Draw(GameTime gameTime, Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
            // Each state draws its own sprite. While the flash time is positive, the tint is
            // IndianRed above 0.125 s and Khaki for the last 0.125 s. The colour is saved and
            // restored around each draw, so the tint lasts only that draw.
            switch (spsCurrent)
            {
                case SpiderBossState.IDLE:
                    {
                        Color savedColor;
                        savedColor = m_IdleAnim.rgbaColor;
                        if (m_fFlashTime > 0f)
                        {
                            if (m_fFlashTime > 0.125f)
                            {
                                m_IdleAnim.rgbaColor = Color.IndianRed;
                            }
                            else
                            {
                                m_IdleAnim.rgbaColor = Color.Khaki;
                            }
                        }

                        m_IdleAnim.vPosition = m_vPosition;
                        m_IdleAnim.Draw(spriteBatch);
                        m_IdleAnim.rgbaColor = savedColor;
                    }
                    break;
                case SpiderBossState.DRIPPING:
                    {
                        Color savedColor;
                        savedColor = m_DripAnim.rgbaColor;
                        if (m_fFlashTime > 0f)
                        {
                            if (m_fFlashTime > 0.125f)
                            {
                                m_DripAnim.rgbaColor = Color.IndianRed;
                            }
                            else
                            {
                                m_DripAnim.rgbaColor = Color.Khaki;
                            }
                        }

                        m_DripAnim.vPosition = m_vPosition;
                        m_DripAnim.Draw(spriteBatch);
                        m_DripAnim.rgbaColor = savedColor;
                    }
                    break;
                case SpiderBossState.DROPPING:
                    {
                        Color savedColor;
                        savedColor = m_DropAnim.rgbaColor;
                        if (m_fFlashTime > 0f)
                        {
                            if (m_fFlashTime > 0.125f)
                            {
                                m_DropAnim.rgbaColor = Color.IndianRed;
                            }
                            else
                            {
                                m_DropAnim.rgbaColor = Color.Khaki;
                            }
                        }
                        // The body is drawn at the drop position while the shadow stays pinned to
                        // m_vPosition, so the shadow marks where the boss actually is.
                        m_DropAnim.m_bUseSpecialShadowPos = true;
                        m_DropAnim.m_vSpecialShadowPos = m_vPosition;
                        m_DropAnim.vPosition = m_vDroppingPosition;
                        m_DropAnim.Draw(spriteBatch);
                        m_DropAnim.rgbaColor = savedColor;
                    }
                    break;
                case SpiderBossState.SPAWNING:
                    {
                        Color savedColor;
                        savedColor = m_SpawningAnimation.rgbaColor;
                        if (m_fFlashTime > 0f)
                        {
                            if (m_fFlashTime > 0.125f)
                            {
                                m_SpawningAnimation.rgbaColor = Color.IndianRed;
                            }
                            else
                            {
                                m_SpawningAnimation.rgbaColor = Color.Khaki;
                            }
                        }
                        m_SpawningAnimation.vPosition = m_vPosition;
                        m_SpawningAnimation.Draw(spriteBatch);
                        m_SpawningAnimation.rgbaColor = savedColor;
                    }
                    break;
                case SpiderBossState.DEAD:
                    {
                        Color savedColor;
                        savedColor = m_DeathAnim.rgbaColor;
                        if (m_fFlashTime > 0f)
                        {
                            if (m_fFlashTime > 0.125f)
                            {
                                m_DeathAnim.rgbaColor = Color.IndianRed;
                            }
                            else
                            {
                                m_DeathAnim.rgbaColor = Color.Khaki;
                            }
                        }
                        m_DeathAnim.vPosition = m_vPosition;
                        m_DeathAnim.Draw(spriteBatch);
                        m_DeathAnim.rgbaColor = savedColor;
                    }
                    break;
                default:
                    // Any other state draws nothing.
                    return;
            }
        }
    }
}
