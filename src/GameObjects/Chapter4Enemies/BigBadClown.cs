/*
 * Runs a boss enemy as a four-state machine (idle, spinning, attacking, dead), where each state
 * owns its own animation and only the current one is advanced in Update and drawn in Draw. From
 * idle, a random roll each update may start an attack, which fires three flames downward, or start
 * a spin, which chases the hero. Once the base object marks the clown as dying, Update forces the
 * dead state and counts down a three-second delay before setting m_bDead. Update also sets the
 * collision rectangle and counts down the hit-flash timer, which Draw turns into a red or khaki
 * tint.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Telbemex.Rendering;
using Telbemex.GameObjects.Weapons.Bullets;
using Telbemex.GameObjects.Weapons;
using Telbemex.GameObjects.Items;
using Telbemex.Core;

namespace Telbemex.GameObjects.Chapter4Enemies
{
    class BigBadClown : GameObject
    {
        /// <summary>
        /// Exactly one state is current at a time, so the animations of the other states stay
        /// paused on whatever frame they last reached.
        /// </summary>
        private enum ClownBossState
        {
            IDLE,
            SPINNING,
            ATTACKING,
            DEAD
        }

        /// <summary>
        /// These are static, so every clown shares one spawn player and one death player; they are
        /// passed by ref to the init helpers on each Initialize.
        /// </summary>
        public static SoundFXPlayer sfxSpawn;
        public static SoundFXPlayer sfxDeath;
        /// <summary>
        /// Unlike the static players, these two are created anew on every Initialize call, one pair
        /// per clown.
        /// </summary>
        public SoundFXPlayer sfxChase;
        public SoundFXPlayer sfxTaunt;

        private ClownBossState cbsCurrent;
        /// <summary>
        /// Counts down only while the attack animation sits on its last frame, so it sets how long
        /// the clown holds that pose before the flames appear.
        /// </summary>
        private float m_fAttackTimer;

        private GameSpriteAnimated m_IdleAnim;
        private GameSpriteAnimated m_AttackAnim;
        private GameSpriteAnimated m_SpinAnim;
        private GameSpriteAnimated m_DeathAnim;

        public BigBadClown(Vector2 vInitialPos, GameMap theMap)
        {
            Initialize(vInitialPos, theMap);
        }

        private void InitIdleAnim()
        {
            AnimInfo[] anis = new AnimInfo[1];
            // A 384-pixel-wide strip of 128x128 frames, giving 3 idle frames.
            anis[0].Initialize(new Rectangle(0,0,384,128),128,128,1f);
            m_IdleAnim = new GameSpriteAnimated();
            m_IdleAnim.Initialize(GameConstants.ClownIdleSheet, anis, true, true);
            m_IdleAnim.fLayer = GameConstants.fBossLayer;
        }

        private void InitSpinningAnim()
        {
            AnimInfo[] anis = new AnimInfo[1];
            // A 512-pixel strip gives 4 spin frames.
            anis[0].Initialize(new Rectangle(0,0,512,128),128,128,0.2f);
            m_SpinAnim = new GameSpriteAnimated();
            m_SpinAnim.Initialize(GameConstants.ClownSpinSheet, anis, true, true);
            m_SpinAnim.fLayer = GameConstants.fBossLayer;
        }

        private void InitAttackAnim()
        {
            AnimInfo[] anis = new AnimInfo[1];
            // A 768-pixel strip gives 6 attack frames.
            anis[0].Initialize(new Rectangle(0,0,768,128),128,128,1.5f);
            m_AttackAnim = new GameSpriteAnimated();
            m_AttackAnim.Initialize(GameConstants.ClownAttackSheet, anis, true, true);
            m_AttackAnim.fLayer = GameConstants.fBossLayer;
        }
        private void InitDeathAnim()
        {
            AnimInfo[] anis = new AnimInfo[1];
            // A 1536-pixel strip gives 12 death frames.
            anis[0].Initialize(new Rectangle(0,0,1536,128),128,128,2.3f);
            m_DeathAnim = new GameSpriteAnimated();
            m_DeathAnim.Initialize(GameConstants.ClownDeathSheet, anis, true, true);
            m_DeathAnim.fLayer = GameConstants.fBossLayer;
        }

        public override void Initialize(Vector2 vInitialPos, GameMap theMap)
        {
            InitSpawnSFXPlayer(ref sfxSpawn, GameConstants.BigBadClownSpawn, true, this);
            InitDeathSFXPlayer(ref sfxDeath, GameConstants.BigBadClownDeath, true, this);
            sfxChase = new SoundFXPlayer(GameConstants.BigBadClownChase, false, 1);
            sfxTaunt = new SoundFXPlayer(GameConstants.BigBadClownTaunt, false, 1);

            // Speed is derived from the hero's, so the map's hero must already exist when the
            // clown is created. It is applied once per update and not scaled by frame time, so the
            // chase is half a unit per update slower than the hero's speed value.
            m_fSpeed = theMap.m_mHero.m_fSpeed - 0.5f;
            m_bMoving = false;
            m_bHasDeathAnim = true;
            m_fDeathDelay = 3f;
            m_nValue = GameConstants.BossScoreValue;
            m_bCanDropPowerup = false;

            InitIdleAnim();
            InitSpinningAnim();
            InitAttackAnim();
            InitDeathAnim();
            // The four animations are built before base.Initialize runs.
            base.Initialize(vInitialPos, theMap);

            // Health is assigned after base.Initialize, so these values hold whatever the base
            // class sets.
            m_nHealth = 100000;
            m_nMaxHealth = 100000;

            cbsCurrent = ClownBossState.IDLE;
            // The first attack holds its last frame for about one second; later attacks reset the
            // timer to 0.7 seconds.
            m_fAttackTimer = 1f;
            m_bIsBoss = true;
            m_bAvoidSpecialDamage = true;
        }

        public override int ComputeSpecialDamageModifier(GameObject gObj)
        {
            // This is an exact type match, so only AcidSpill itself is ignored and a class derived
            // from it still deals damage.
            if (gObj.GetType() == typeof(AcidSpill))
                return 0;
            return 1;
        }

        public override void Update(GameTime gameTime)
        {
            ResetDirection();
           
            // While dying, the state is forced to DEAD on every update, which overrides any idle,
            // spin or attack state the clown was in.
            if (m_bDying == true)
            {
                cbsCurrent = ClownBossState.DEAD;
                m_fDeathDelay -= (float)(gameTime.ElapsedGameTime.TotalSeconds);
            }

            if (m_fFlashTime > 0)
                m_fFlashTime -= (float)(gameTime.ElapsedGameTime.TotalSeconds);

            switch (cbsCurrent)
            {
                case ClownBossState.IDLE:
                    m_IdleAnim.Update(gameTime);
                    sfxTaunt.PlaySound();
                    // Next(5000) yields 0 to 4999. Values 51 to 89 (39 of them, about 0.8 percent
                    // per update) start an attack, and 91 to 124 (34 of them, about 0.7 percent)
                    // start a spin. Every other value, including 90, keeps the clown idle.
                    int nID = Program.theGame.m_gameRandomGen.Next(5000);
                    if (nID > 50 && nID < 90)
                    {
                        cbsCurrent = ClownBossState.ATTACKING;
                    }
                    else if (nID > 90 && nID < 125)
                    {
                        cbsCurrent = ClownBossState.SPINNING;
                        sfxChase.PlaySound();
                    }
                    break;
                case ClownBossState.ATTACKING:
                    m_AttackAnim.Update(gameTime);
                    // The attack animation runs once, then stops on its last frame, and the timer
                    // drains while it holds there.
                    if (m_AttackAnim.IsLastFrameInSeq() == true)
                    {
                        m_AttackAnim.GetCurrentSeq().Stop();
                        
                        if(m_fAttackTimer <= 0)
                        {
                            // When the timer runs out the clown goes back to idle, and the
                            // sequence is rewound to frame 0 so the next attack starts from the
                            // beginning.
                            cbsCurrent = ClownBossState.IDLE;
                            m_fAttackTimer = 0.7f;
                            m_AttackAnim.GetCurrentSeq().Play();
                            m_AttackAnim.GetCurrentSeq().m_nCurrentFrame = 0;

                            for(int idx = 0; idx < 3; idx++)
                            {
                                SmartFlame flame = new SmartFlame();
                                // The three flames start at x - 40, x - 30 and x - 20, each 10
                                // units below the clown. They move straight down in direction (0,
                                // 1), with a range of 500 and a speed of 1, on the clown's team.
                                flame.Initialize(new Vector2(m_vPosition.X - 40f + (idx * 10), m_vPosition.Y + 10), m_Map, 500f, new Vector2(0, 1f), 1f, m_nTeam);
                                flame.m_nHealth = 1000;
                                flame.m_nMaxHealth = 1000;
                                flame.m_Owner = this;
                                m_Map.AddObject(flame);
                            }
                            
                        }
                        // This runs even on the update that fires, so the freshly reset timer
                        // starts at 0.7 minus that frame's elapsed time.
                        m_fAttackTimer -= (float)(gameTime.ElapsedGameTime.TotalSeconds);
                    }
                    break;
                case ClownBossState.SPINNING:
                    m_SpinAnim.Update(gameTime);
                    // The direction is recomputed every update toward the hero's current position,
                    // so the spin homes in while it lasts.
                    m_vDirection = m_Map.m_mHero.m_vPosition - m_vPosition;
                    m_vDirection.Normalize();
                    m_vPosition += m_vDirection * m_fSpeed;
                    // A 1-in-300 roll per update ends the spin.
                    if (m_Map.m_mapRandomGen.Next(300) == 1)
                        cbsCurrent = ClownBossState.IDLE;
                    break;
                case ClownBossState.DEAD:
                    // m_bDead is set only once the 3-second m_fDeathDelay has run below zero, no
                    // matter how far the death animation has got.
                    if (m_fDeathDelay < 0)
                    {
                        m_DeathAnim.GetCurrentSeq().Stop();
                        m_bDead = true;
                    }

                    // Once the animation reaches its last frame, stepping back two frames makes
                    // the tail of the death animation repeat until the delay runs out. With 12
                    // frames, frame 11 goes back to 9.
                    if (m_DeathAnim.IsLastFrameInSeq() == false)
                        m_DeathAnim.Update(gameTime);
                    else
                        m_DeathAnim.GetCurrentSeq().m_nCurrentFrame -= 2;

                    break;
            }

            // The hit box is 50x40, with its corner 22 units left of and 20 units above the
            // position, and is rebuilt after every move.
            m_colRect.X = (int)m_vPosition.X - 22;
            m_colRect.Y = (int)m_vPosition.Y - 20;
            m_colRect.Width = 50;
            m_colRect.Height = 40;
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            switch (cbsCurrent)
            {
                case ClownBossState.IDLE:
                    Color origIdle = m_IdleAnim.rgbaColor;
                    // The tint is IndianRed while more than 0.125 seconds of flash remain, and
                    // Khaki for the last 0.125 seconds.
                    if (m_fFlashTime > 0)
                    {
                        if (m_fFlashTime > 0.125)
                            m_IdleAnim.rgbaColor = Color.IndianRed;
                        else
                            m_IdleAnim.rgbaColor = Color.Khaki;
                    }

                    m_IdleAnim.vPosition = m_vPosition;
                    m_IdleAnim.Draw(spriteBatch);

                    // Restoring the saved color keeps the flash tint from staying on the shared
                    // animation after this draw.
                    m_IdleAnim.rgbaColor = origIdle;
                    break;
                case ClownBossState.ATTACKING:
                    Color origAtt = m_AttackAnim.rgbaColor;
                    if (m_fFlashTime > 0)
                    {
                        if (m_fFlashTime > 0.125)
                            m_AttackAnim.rgbaColor = Color.IndianRed;
                        else
                            m_AttackAnim.rgbaColor = Color.Khaki;
                    }

                    m_AttackAnim.vPosition = m_vPosition;
                    m_AttackAnim.Draw(spriteBatch);

                    m_AttackAnim.rgbaColor = origAtt;
                    break;
                case ClownBossState.SPINNING:
                    Color origSpin = m_SpinAnim.rgbaColor;
                    if (m_fFlashTime > 0)
                    {
                        if (m_fFlashTime > 0.125)
                            m_SpinAnim.rgbaColor = Color.IndianRed;
                        else
                            m_SpinAnim.rgbaColor = Color.Khaki;
                    }

                    m_SpinAnim.vPosition = m_vPosition;
                    m_SpinAnim.Draw(spriteBatch);

                    m_SpinAnim.rgbaColor = origSpin;
                    break;
                case ClownBossState.DEAD:
                    Color origDeath = m_DeathAnim.rgbaColor;
                    if (m_fFlashTime > 0)
                    {
                        if (m_fFlashTime > 0.125)
                            m_DeathAnim.rgbaColor = Color.IndianRed;
                        else
                            m_DeathAnim.rgbaColor = Color.Khaki;
                    }

                    m_DeathAnim.vPosition = m_vPosition;
                    m_DeathAnim.Draw(spriteBatch);

                    m_DeathAnim.rgbaColor = origDeath;
                    break;
            }
        }
    }
}
