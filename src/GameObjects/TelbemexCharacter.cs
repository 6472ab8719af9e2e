/*
 * Drives the player-controlled hero. Each frame, Update reads GameInput for movement, weapon and
 * item switching, running and aiming. It spends energy as ammunition through the current Weapon,
 * regenerates energy and health on timers, and picks one of eight upper-body frames from the aim
 * angle. Draw layers a separate upper-body sprite over the lower body, tinting both red during a
 * combo and shifting their colour while hit-flashing. NotifyOfEvent turns kill reports into score,
 * extra-life powerups at rising thresholds, and combo mode when enough kills land inside a short
 * window. ApplyAbilities rebuilds speed, health, energy and damage from defaults, so it must be
 * rerun after AbilityAlloc changes.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Telbemex.Core;
using Telbemex.Rendering;
using Telbemex.GameObjects.Hero;
using Telbemex.GameObjects.Powerups;
using Telbemex.UIElements.HUD;
using Telbemex.GameObjects.Chapter2Enemies;

namespace Telbemex.GameObjects
{
    public class TelbemexCharacter : GameObject
    {
        /// <summary>
        /// Fraction by which each weapon ability point shortens the firing value in GetFiringRate;
        /// the same value is also passed to the starting Weapon's constructor.
        /// </summary>
        private const float fFiringReductionPercent = .1f;
        /// <summary>
        /// Last nonzero movement direction, kept when the current direction is cleared each frame;
        /// starts as (1, 0).
        /// </summary>
        private Vector2 m_vLastFacing;
        public int m_nScore, m_nLivesRemaining;
        /// <summary>
        /// m_nScoreToNextPt counts score since the last extra-life award, and m_nNextScoreNeeded is
        /// the threshold it must reach; the threshold rises by ScoreIncAmt after each award.
        /// </summary>
        public int m_nScoreToNextPt, m_nNextScoreNeeded;
        /// <summary>
        /// Total game time in seconds of the last energy tick; it is compared against
        /// TotalGameTime, not per-frame elapsed time.
        /// </summary>
        private float m_fLastEnergyTick;
        /// <summary>
        /// Seconds between energy ticks; each vitality point lowers it by 0.03.
        /// </summary>
        private float m_fEnergyRegenRate;
        private int m_nEnergyRegenAmt;
        GameInput gInput;

        private GameSpriteAnimated m_ImmuneAnimation;
        private GameSpriteAnimated m_upperBody;

        //Combo mode
        public bool m_bComboMode;
        /// <summary>
        /// Game-time stamps of recent kills made outside combo mode, oldest first, forming a
        /// sliding window for combo detection.
        /// </summary>
        List<float> m_lstKillCnt;
        /// <summary>
        /// Number of kills needed in one window to start a combo (10 by default).
        /// </summary>
        int m_nComboCnt;
        /// <summary>
        /// Longest span in seconds allowed between the first and last kill of that window.
        /// </summary>
        float m_fComboTime;
        /// <summary>
        /// Seconds of combo mode remaining; Update counts it down and clears m_bComboMode once it
        /// reaches zero.
        /// </summary>
        public float m_fComboDurationTime;

        //Stats
        public AbilityAlloc m_abilities;
        /// <summary>
        /// Countdown to the next heal-over-time tick; rearmed to 1 second after each heal.
        /// </summary>
        public float m_fHealOverTimeEffect;
        /// <summary>
        /// Health added per tick; zero disables regeneration, and each health ability point adds 2.
        /// </summary>
        public int m_nHealOverTimeAmount;
        public float m_fRunSpeed;
        public float m_fWalkSpeed;
        /// <summary>
        /// Energy spent on every frame the run key is held and enough energy remains.
        /// </summary>
        public int m_nEnergyUsedByRunning;

        //Sounds
        public SoundFXPlayer sfxSpawn, sfxDead;
        public SoundFXPlayer sfxLowHealth;
        public SoundFXPlayer sfxStep;
        public SoundFXPlayer sfxHit, sfxHit2;

        /// <summary>
        /// Builds sprites, sounds and default stats. The weapon is added before base.Initialize and
        /// all stats are assigned after it, so the values set here are the ones in effect when it
        /// returns. Ability bonuses are not applied until ApplyAbilities runs.
        /// </summary>
        public override void Initialize(Vector2 vInitialPos, GameMap theMap)
        {
            // The lower body uses five sheet rows, each 160 pixels wide, which gives five 32x32
            // frames per row.
            AnimInfo[] aniInfo = new AnimInfo[5];
            aniInfo[0].Initialize(new Rectangle(0, 0, 160, 32), 32, 32, 0.2f);
            aniInfo[1].Initialize(new Rectangle(0, 32, 160, 32), 32, 32, 0.2f);
            aniInfo[2].Initialize(new Rectangle(0, 64, 160, 32), 32, 32, 0.2f);
            aniInfo[3].Initialize(new Rectangle(0, 96, 160, 32), 32, 32, 0.2f);
            aniInfo[4].Initialize(new Rectangle(0, 128, 160, 32), 32, 32, 2, true);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.HeroSpriteLBSheet, aniInfo, true, true);

            AnimInfo[] aniInfoUpper = new AnimInfo[1];
            // The upper body is one 256-pixel row of eight 32x32 frames, one per 45-degree aim
            // sector; Update sets its frame index directly from the aim angle.
            aniInfoUpper[0].Initialize(new Rectangle(0, 0, 256, 32), 32, 32, 0.2f);
            m_upperBody = new GameSpriteAnimated();
            m_upperBody.Initialize(GameConstants.HeroSpriteUBSheet, aniInfoUpper, true, true);

            m_fSpeed = GameConstants.NormezaDefaultSpeed;
            m_fWalkSpeed = m_fSpeed;
            m_bMoving = false;
            m_nTeam = 1;

            m_vLastFacing = new Vector2(1, 0);
            gInput = Program.theGame.GameInput;

            m_abilities = new AbilityAlloc();

            // The weapon is created with m_nTeam, so the team must already be set to 1 above.
            this.AddWeapon(new Weapon(fFiringReductionPercent, GameConstants.AMMO_TYPES.Pellet, m_nTeam, this, new GameSprite(GameConstants.BBGunIcon)), true);

            base.Initialize(vInitialPos, theMap);

            m_nScore = 0;

            m_fLastEnergyTick = 0.0f;
            m_fEnergyRegenRate = GameConstants.DefaultEnergyTickTime;
            m_nEnergyRegenAmt = GameConstants.DefaultEnergyTickAmt;

            m_nEnergy = GameConstants.NormezaDefaultEnergy;
            m_nMaxEnergy = m_nEnergy;

            m_nHealth = GameConstants.NormezaDefaultHealth;
            m_nMaxHealth = m_nHealth;

            m_bHasDeathAnim = true;
            m_fDeathDelay = 2.0f;

            m_nLivesRemaining = 3;

            m_nDamageDone = 1;

            m_fRunSpeed = GameConstants.TelbemexBaseRunSpeed;
            m_nEnergyUsedByRunning = GameConstants.EnergyUsedByRunning;

            AddSpawning(GameConstants.SpawningPath32x32, 160, 32, 32, 32, 1.5f);
            m_SpawningAnimation.rgbaColor = Color.Blue;

            m_ImmuneAnimation = new GameSpriteAnimated();
            AnimInfo[] aniInfoIm = new AnimInfo[1];
            // Immune overlay: five frames at 0.5 s each, drawn yellow at alpha 115 of 255 and
            // double scale while m_bImmune is set.
            aniInfoIm[0].Initialize(new Rectangle(0, 0, 160, 32), 32, 32, 0.5f);
            m_ImmuneAnimation.Initialize(GameConstants.SpawningPath32x32, aniInfoIm, true, false);
            m_ImmuneAnimation.rgbaColor = Color.Yellow;
            m_ImmuneAnimation.rgbaColor.A = 115;
            m_ImmuneAnimation.Scale = 2;

            //Combo init
            m_nComboCnt = 10;
            m_fComboTime = 1.0f;
            m_lstKillCnt = new List<float>();

            m_nNextScoreNeeded = GameConstants.InitialScoreReq;

            InitSpawnSFXPlayer(ref sfxSpawn, GameConstants.sndNormezaSpawn, false,this);
            InitDeathSFXPlayer(ref sfxDead, GameConstants.sndNormezaDead, false, this);
            sfxLowHealth = new SoundFXPlayer(GameConstants.sndNormezaLowHealth, false, 1);
            sfxStep = new SoundFXPlayer(GameConstants.sndNormezaStep, false, 1);
            sfxHit = new SoundFXPlayer(GameConstants.sndNormezaHit1, false, 1);
            sfxHit2 = new SoundFXPlayer(GameConstants.sndNormezaHit2, false, 1);

            m_GameSpriteAnimated.fLayer = GameConstants.fPlayerLayer;
            m_upperBody.fLayer = GameConstants.fPlayerLayer;
        }

        /// <summary>
        /// Replaces the combo rule; for example, ResetCombos(5, 2f) requires 5 kills within 2
        /// seconds. Timestamps gathered under the old rule are discarded.
        /// </summary>
        public void ResetCombos(int nKillReq, float fTimeLim)
        {
            m_nComboCnt = nKillReq;
            m_fComboTime = fTimeLim;
            m_lstKillCnt = new List<float>();
        }

        /// <summary>
        /// Ends combo mode at once and drops pending kill times. m_fComboDurationTime is left as
        /// is, but Update only ever clears the flag, so the combo stays off.
        /// </summary>
        public void StopComboTimer()
        {
            m_bComboMode = false;
            m_lstKillCnt = new List<float>();
        }

        /// <summary>
        /// Rebuilds derived stats from defaults plus ability points, so repeated calls don't stack.
        /// Only maximums change here, not current health or energy. For example, 3 speed points
        /// give run speed base+0.3 and walk speed default+0.15, and 2 vitality points give max
        /// energy default+50 with a tick interval 0.06 s shorter.
        /// </summary>
        public void ApplyAbilities()
        {
            //Speed
            m_fRunSpeed = GameConstants.TelbemexBaseRunSpeed;
            m_fSpeed = GameConstants.NormezaDefaultSpeed;//reset speed to default
            for (int i = 0; i < m_abilities.nSpeed; ++i)
            {
                m_fRunSpeed += 0.1f;
                m_fSpeed += 0.05f;
            }
            // Walk speed is kept separately because Update overwrites m_fSpeed with the run speed
            // while running and restores it from this value.
            m_fWalkSpeed = m_fSpeed;

            //Health
            m_nMaxHealth = GameConstants.NormezaDefaultHealth;
            m_nHealOverTimeAmount = 0;//reset
            for (int i = 0; i < m_abilities.nHealth; ++i)
            {
                m_nMaxHealth += 25;
                m_nHealOverTimeAmount += 2;
            }

            //Energy
            m_nMaxEnergy = GameConstants.NormezaDefaultEnergy;
            m_fEnergyRegenRate = GameConstants.DefaultEnergyTickTime;//reset
            for (int i = 0; i < m_abilities.nVitality; ++i)
            {
                m_nMaxEnergy += 25;
                m_fEnergyRegenRate -= 0.03f;
            }

            // Each physique point adds 2 damage; 3 points give the default plus 6.
            m_nDamageDone = GameConstants.NormezaDefaultDamageDone;//reset
            //Damage
            for (int i = 0; i < m_abilities.nPhysique; ++i)
            {
                m_nDamageDone += 2;
            }
        }

        /// <summary>
        /// Draws nothing once dead, and only the spawn effect while spawning. Otherwise it draws
        /// the upper body first, then the lower body, then the immune overlay. Both body colours
        /// are reassigned at the start of each draw, so flash changes never accumulate across
        /// frames.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (m_bDead)
            {
                return;
            }

            //Draw Spawning Animation
            if (m_bSpawning)
            {
                m_SpawningAnimation.Draw(spriteBatch);
                return;
            }

            if (m_GameSpriteAnimated != null)
            {
                if (!m_bDead && !m_bDying)
                {
                    // The upper body is red in combo mode; otherwise it is reset to white, which
                    // also discards the previous frame's flash change.
                    if (m_bComboMode)
                    {
                        m_upperBody.rgbaColor = Color.Red;
                    }
                    else
                    {
                        m_upperBody.rgbaColor = Color.White;
                    }

                    Color oldBCol = m_GameSpriteAnimated.rgbaColor;
                    // Hit flash: while more than 0.125 s of flash time remains, each channel is
                    // lowered by 75 (white becomes 180,180,180); for the rest of the flash the
                    // channels are raised by 75 instead. In combo mode the red channel is left
                    // alone so the upper body stays red.
                    if (m_fFlashTime > 0)
                    {
                        if (m_fFlashTime > 0.125)
                        {
                            if (!m_bComboMode)
                                m_upperBody.rgbaColor.R -= 75;
                            m_upperBody.rgbaColor.G -= 75;
                            m_upperBody.rgbaColor.B -= 75;
                        }
                        else
                        {
                            if (!m_bComboMode)
                                m_upperBody.rgbaColor.R += 75;
                            m_upperBody.rgbaColor.G += 75;
                            m_upperBody.rgbaColor.B += 75;
                        }
                    }
                    
                    m_upperBody.vPosition = m_GameSpriteAnimated.vPosition;
                    m_upperBody.Draw(spriteBatch);

                    // The upper body takes the lower body's colour from before this frame's tint;
                    // the next Draw reassigns it before use.
                    m_upperBody.rgbaColor = oldBCol;
                }
                
                //Check for combo mode to change color
                if (m_bComboMode)
                {
                    m_GameSpriteAnimated.rgbaColor = Color.Red;
                }
                else
                {
                    m_GameSpriteAnimated.rgbaColor = Color.White;
                }

                // Keep hero red if in a combo and flash if he got hit
                Color rgbaOriginal = m_GameSpriteAnimated.rgbaColor;
                if (m_fFlashTime > 0)
                {
                    if (m_fFlashTime > 0.125)
                    {
                        m_GameSpriteAnimated.rgbaColor.R -= 75;
                        m_GameSpriteAnimated.rgbaColor.G -= 75;
                        m_GameSpriteAnimated.rgbaColor.B -= 75;
                    }
                    else
                    {
                        m_GameSpriteAnimated.rgbaColor.R += 75;
                        m_GameSpriteAnimated.rgbaColor.G += 75;
                        m_GameSpriteAnimated.rgbaColor.B += 75;
                    }
                }
                
                m_GameSpriteAnimated.Draw(spriteBatch);
                m_GameSpriteAnimated.rgbaColor = rgbaOriginal;

                // The immune overlay is advanced here in Draw rather than in Update, and it
                // follows m_vPosition rather than the sprite's position.
                if (m_bImmune)
                {
                    m_ImmuneAnimation.vPosition = m_vPosition;
                    m_ImmuneAnimation.Update(gameTime);
                    m_ImmuneAnimation.Draw(spriteBatch);
                }
            }
        }

        /// <summary>
        /// Per-frame hero logic. While spawning, only the sounds, facing angle, combo countdown,
        /// animations and base update run; input, energy, healing and firing are skipped.
        /// base.Update runs near the end, after speed and direction have been set from input.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // The low-health loop plays while health is under a quarter of the maximum but above
            // zero; with max 100 it plays at 24 but not at 25 or 0. Otherwise every instance is
            // stopped.
            if (m_nHealth < m_nMaxHealth * 0.25f
                && m_nHealth > 0)
            {
                sfxLowHealth.PlaySound();
            }
            else
            {
                sfxLowHealth.StopAllInstance();
            }

            if (m_bSpawning)
            {
                sfxDead.StopAllInstance();
            }

            if (!m_bSpawning)
            {
                //Add Energy
                TimeSpan cTime = gameTime.TotalGameTime;

                // Adds at most one energy tick per frame: the tick time is set to now, so a long
                // frame doesn't grant missed ticks. Energy is capped at m_nMaxEnergy.
                if (cTime.TotalSeconds - m_fLastEnergyTick > m_fEnergyRegenRate)
                {
                    m_nEnergy += m_nEnergyRegenAmt;

                    if (m_nEnergy > m_nMaxEnergy)
                    {
                        m_nEnergy = m_nMaxEnergy;
                    }

                    m_fLastEnergyTick = (float)gameTime.TotalGameTime.TotalSeconds;
                }

                // update the last facing before reset
                if (m_vDirection.Length() != 0)
                    m_vLastFacing = m_vDirection;
                //Reset Shooting direction
                ResetDirection();
                // Facing is zeroed every frame, so with no aim input nothing fires and the view
                // angle falls back to the movement direction.
                m_vDirectionFacing.X = 0;
                m_vDirectionFacing.Y = 0;

                // Update Player facing
                if (!m_bSpawning && !m_bDying)
                {
                    if (m_bDead == false)
                    {
                        // Heal-over-time runs on elapsed time. When the timer is at or below zero,
                        // the heal is applied at once and the timer is rearmed to 1 second, so the
                        // hero gains m_nHealOverTimeAmount about once per second.
                        if (m_nHealOverTimeAmount != 0)
                        {
                            if (m_fHealOverTimeEffect <= 0)
                            {
                                AddHealth(m_nHealOverTimeAmount);
                                m_fHealOverTimeEffect = 1.0f;
                            }
                            m_fHealOverTimeEffect -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                        }

                        gInput.GetDirection(ref m_vDirection);

                        //Weapon changing
                        if (gInput.IsNextWeaponKeyPressed() == true)
                        {
                            NextWeapon();
                        }

                        //Item
                        if (gInput.IsNextItemKeyPressed() == true)
                        {
                            NextItem();
                        }

                        //Use item
                        if (gInput.IsUseCurrentItemKeyPressed() == true)
                        {
                            UseCurrentItem();
                        }

                        //For Running!
                        if (gInput.IsRunKeyPressed() == true)
                        {
                            // Running costs energy every frame the key is held and enough energy
                            // remains. Without the energy, or once the key is released, the hero
                            // walks at his walk speed.
                            if (m_nEnergy >= m_nEnergyUsedByRunning)
                            {
                                AddEnergy(-m_nEnergyUsedByRunning);
                                m_fSpeed = m_fRunSpeed;
                            }
                            else
                            {
                                m_fSpeed = m_fWalkSpeed;
                            }
                        }
                        else
                        {
                            m_fSpeed = m_fWalkSpeed;
                        }

                        // Without a controller, the hero aims from m_vPosition toward the cursor's
                        // window coordinates.
                        if (gInput.IsControllerConnected() == false)
                        {
                            //Mouse controls
                            MouseState mState = Mouse.GetState();

                            Vector2 mousePos = new Vector2(mState.X, mState.Y);
                            m_vDirectionFacing = mousePos - m_vPosition;
                            m_vDirectionFacing.Normalize();
                        }
                        else
                        {
                            //controller shooting
                            gInput.GetDirectionShooting(ref m_vDirectionFacing);

                            m_vDirectionFacing.Y *= -1;//because the Y coordinates are inverted for the cursor
                        }
                    }
                }

                //Fire if necessary
                if (m_vDirectionFacing.Length() > 0)
                {
                    if ((Mouse.GetState().LeftButton == ButtonState.Pressed) || gInput.IsControllerConnected())
                    {
                        if (m_wCurrentWeapon != null)
                        {
                            // Feed bullets to our currently selected weapon
                            m_wCurrentWeapon.SetAmmoCount(m_nEnergy);

                            // Energy doubles as ammunition: the weapon receives current energy,
                            // Shoot may spend from it, and the remainder is written back to
                            // m_nEnergy, so firing drains the same pool as running. Only FIRED
                            // results are counted as shots by the level tracker.
                            if (m_wCurrentWeapon.Shoot(gameTime, m_vDirectionFacing, m_vPosition, m_Map) == GameConstants.SHOT_RESULTS.FIRED)
                            {
                                m_Map.m_stTracker.ShotFired();
                            }

                            //Energy used for shooting
                            m_nEnergy = m_wCurrentWeapon.m_nAmmoCount;
                        }
                    }
                }
            }

            //Calculate Angle of view
            Vector2 vModDir;
            if (m_vDirectionFacing.Length() <= 0)
            {
                vModDir = m_vDirection;

            }
            else
            {
                vModDir = m_vDirectionFacing;
            }

            // Aim angle in degrees, clockwise from screen-up: atan2(X, -Y) gives 90 for (1,0), 180
            // for (0,1) and -90 for (-1,0). Negative results get 360 added, so -90 becomes 270,
            // and every angle ends up below 360.
            float fAngle = MathHelper.ToDegrees((float)Math.Atan2(vModDir.X, -vModDir.Y));
            if (fAngle == 0.0f)
            {
                fAngle = 1.0f;
            }
            if (fAngle < 0)
                fAngle = 360 + fAngle;
            
            // Truncation picks the 45-degree sector, giving frames 0 to 7 to match the eight
            // upper-body frames; 90 gives frame 2, 270 gives 6 and 359.9 gives 7.
            int nFrame = (int)(fAngle/45);
            //Set upper body direction
            m_upperBody.GetCurrentSeq().m_nCurrentFrame = nFrame;

            // The combo countdown runs on elapsed time; once it is at or below zero, the combo
            // flag is cleared every frame.
            if (m_fComboDurationTime > 0.0f)
            {
                m_fComboDurationTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
            else
            {
                m_bComboMode = false;
            }


            //Conduct the dance! Uh, I mean the proper animation based on the facing 
            this.UpdateForStandardAnims(gameTime);

            base.Update(gameTime);

            //After updating position and such, update the collision rec for a more precise bouding body
            //Adjust the collisionrect
            m_colRect.X += 12;
            m_colRect.Y += 4;
            m_colRect.Width = 8;
            m_colRect.Height = 26 ;
        }//end update

        /// <summary>
        /// Screen shake happens only against a non-boss opponent that isn't dying, and only when
        /// the hero's damage exceeds 2, a value ApplyAbilities derives from physique points.
        /// </summary>
        public override void HandleCollision(GameObject gOther)
        {
            if (gOther.m_bIsBoss == false && gOther.m_bDying == false && m_nDamageDone > 2)
            {
                m_Map.AddShakeEffect(.1f);
            }

            base.HandleCollision(gOther);

            //If the hero is immune reset the damage flash
            if (m_bImmune == true)
            {
                m_fFlashTime = 0;
            }

            //play hit sound
            if (m_fFlashTime == .25f)
            {
                if (m_Map.m_mapRandomGen.Next(2) == 0)
                {
                    sfxHit.PlaySound(1f);
                }
                else
                {
                    sfxHit2.PlaySound(1f);
                }
            }
        }

        /// <summary>
        /// Kill and damage reports arrive here, including those that bullets such as SmartFlame
        /// forward to their owner.
        /// </summary>
        public override void NotifyOfEvent(GameConstants.ENTITY_EVENT eEvent, GameObject sender)
        {
            switch (eEvent)
            {
                case GameConstants.ENTITY_EVENT.KILLED_ENTITY:
                    // A kill's value is doubled during a combo, and the doubled amount counts
                    // toward score, level score and the extra-life counter.
                    int nScore = sender.m_nValue;
                    //Double points by killing if holding a combo
                    if (m_bComboMode == true)
                    {
                        nScore *= 2;
                    }
                    m_nScore += nScore;

                    m_Map.m_stTracker.GotKill();
                    m_Map.m_stTracker.GotHit();

                    m_Map.m_stTracker.m_nScoreThisLevel += nScore;

                    //Check for extra life
                    m_nScoreToNextPt += nScore;

                    if (m_nScoreToNextPt >= m_nNextScoreNeeded)
                    {
                        m_Map.AddPowerupObject(new PlusOne(new Vector2(320, 240), m_Map));
                        m_nScoreToNextPt = 0;

                        m_nNextScoreNeeded += GameConstants.ScoreIncAmt;
                    }

                    // Combo Checker
                    if (m_bComboMode == false)
                    {
                        // Add Time
                        m_lstKillCnt.Add(Program.theGame.fCurrentTime);

                        if (m_lstKillCnt.Count >= m_nComboCnt)
                        {
                            // Compute Combo time length
                            float fDelta = 0.0f;
                            float fLast = 0.0f;
                            foreach (float fCTime in m_lstKillCnt)
                            {
                                if (fLast == 0)
                                    fLast = fCTime;
                                else
                                    fDelta = fCTime - fLast;
                            }

                            // For example, with the defaults, 10 kills from 5.0 s to 5.8 s give
                            // 0.8 < 1 and start a combo. The 100-point bonus isn't doubled and
                            // doesn't count toward the extra life.
                            if (fDelta < m_fComboTime)
                            {
                                m_bComboMode = true;
                                m_fComboDurationTime = GameConstants.ComboDuration;

                                //Add Effect
                                m_Map.m_HUD.AddMessage(new ScreenMessage("COMBO!", 2, Color.White, GameConstants.ComboSnd));

                                m_Map.m_stTracker.GotCombo();

                                //Add Points
                                m_nScore += 100;
                                m_Map.m_stTracker.m_nScoreThisLevel += 100;

                                //Reset Combo Timer
                                m_lstKillCnt = new List<float>();
                                Program.theGame.GameInput.StartVibration(1f);
                            }
                            else
                            {
                                // Too slow: the oldest kill is dropped, so the next kill re-tests
                                // the most recent m_nComboCnt kills.
                                m_lstKillCnt.RemoveAt(0);
                            }
                        }// Combo Checker
                    }                    
                    break;
                case GameConstants.ENTITY_EVENT.DAMAGED_ENTITY:
                    // Damaging hits are counted as hits by the tracker; kills above are also
                    // counted as a hit.
                    m_Map.m_stTracker.GotHit();
                    break;
            }
        }

        /// <summary>
        /// Each weapon point cuts the value by 10% of itself; 0.5 with 2 points becomes 0.5 - 0.5 *
        /// 0.2 = 0.4.
        /// </summary>
        public override float GetFiringRate(float fCurrentFireRate)
        {
            return fCurrentFireRate - fCurrentFireRate * (fFiringReductionPercent * m_abilities.nWeapon);
        }


        /// <summary>
        /// Bullets per shot by weapon points: 0 gives 1, 1 gives 2, and 2 or more give 3.
        /// </summary>
        public override int BulletCount()
        {
            if (m_abilities.nWeapon > 0)
            {
                if (m_abilities.nWeapon >= 2)
                    return 3;
                if (m_abilities.nWeapon >= 1)
                    return 2;
            }
            return 1;
        }

        /// <summary>
        /// Exact type test: SpiderBoss itself gets modifier 0, while subclasses fall through to the
        /// base rule.
        /// </summary>
        public override int ComputeSpecialDamageModifier(GameObject gObj)
        {
            if (gObj.GetType() == typeof(SpiderBoss))
            {
                return 0;
            }
            return base.ComputeSpecialDamageModifier(gObj);
        }

        /// <summary>
        /// Passes the ammo cost through unchanged.
        /// </summary>
        public override int GetAmmoUsed(int nAmmoUsed)
        {
            return nAmmoUsed;
        }
    }//End Hero class
}
