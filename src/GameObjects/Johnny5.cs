using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Telbemex.Rendering;
using Telbemex.Core;

namespace Telbemex.GameObjects
{
    /// <summary>
    /// A chaser that moves along one axis toward the hero, picking a new axis about once a second.
    /// Now and then it pauses and then dashes at three times its speed.
    /// </summary>
    class Johnny5 : GameObject
    {
        static public SoundFXPlayer sfxSpawn;
        static public SoundFXPlayer sfxDeath;

        private float fLastTurn;
        private Vector2 m_vLastDirection;
        public float m_fPreviousSpeed;
        public float m_fZoomTime;

        public Johnny5(Vector2 vInitialPos, GameMap theMap)
        {
            Initialize(vInitialPos, theMap);
        }

        #region Methods
        public override void Initialize(Vector2 vInitialPos, GameMap theMap)
        {
            //Create the animator
            AnimInfo[] aniInfo = new AnimInfo[5];
            // Five rows of three 32x32 frames from a 96-pixel-wide sheet. The last row has slower
            // frames at 0.4 s.
            aniInfo[0].Initialize(new Rectangle(0, 0, 96, 32), 32, 32, 0.1f);
            aniInfo[1].Initialize(new Rectangle(0, 32, 96, 32), 32, 32, 0.1f);
            aniInfo[2].Initialize(new Rectangle(0, 64, 96, 32), 32, 32, 0.1f);
            aniInfo[3].Initialize(new Rectangle(0, 96, 96, 32), 32, 32, 0.1f);
            aniInfo[4].Initialize(new Rectangle(0, 128, 96, 32), 32, 32, 0.4f);

            //Setup the "CG"
            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.JohnnySpriteSheet, aniInfo, true,true);

            // The sound players are static and passed by ref, so every instance shares them.
            GameObject.InitSpawnSFXPlayer(ref sfxSpawn, GameConstants.J5SpawnSoundPath, false,this);
            GameObject.InitDeathSFXPlayer(ref sfxDeath, GameConstants.J5DeathSoundPath, false,this);

            //Setup the AI
            m_fSpeed = GameConstants.JohnnyBaseSpeed;
            m_bMoving = false;

            //Game mechanics stuff
            m_nHealth = 5;
            m_nMaxHealth = 5;
            m_bHasDeathAnim = true;
            m_nValue = GameConstants.Johnny5ScoreValue;
            m_nDamageDone = 4;
            m_fDeathDelay = 1;
            fLastTurn = 0;
            m_bCanDropPowerup = true;

            AddSpawning(GameConstants.SpawningPath32x32,160,32,32,32,0.5f);

            base.Initialize(vInitialPos, theMap);

            m_fZoomTime = 0;
        }

        public override void Update(GameTime gameTime)
        {
            //reset the direction to 0,0
            ResetDirection();

            if (m_fZoomTime <= 0)
            {
                //Make direction move toward the player
                if (fLastTurn < 0)
                {
                    // The direction is snapped to its larger axis so it moves straight across or
                    // straight down. Within 5 px the raw vector is kept, and it tries again on the
                    // next frame.
                    m_vDirection = m_Map.m_mHero.m_vPosition - m_vPosition;

                    //try to get him paced straight out with the player, where it means less so if he's right on top of the player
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

                // A 1-in-100 chance each frame of starting a dash, which lasts 2 seconds.
                if (Program.theGame.m_gameRandomGen.Next(100) == 1)
                {
                    m_fZoomTime = 2;
                    m_fPreviousSpeed = m_fSpeed;
                    m_vDirection = m_Map.m_mHero.m_vPosition - m_vPosition;

                    //try to get him paced straight out with the player
                    if (Math.Abs(m_vDirection.X) > Math.Abs(m_vDirection.Y))
                    {
                        m_vDirection.Y = 0;
                    }
                    else
                    {
                        m_vDirection.X = 0;
                    }
                }
            }
            else
            {
                m_fZoomTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                // During the first second of the dash it stands still, then moves at three times
                // its speed before the dash for the last second. The cap below can still limit
                // this. Once the dash is over, the speed from before it comes back.
                if (m_fZoomTime <= 0)
                {
                    m_fSpeed = m_fPreviousSpeed;
                }
                else if (m_fZoomTime < 1)
                {
                    m_fSpeed = m_fPreviousSpeed * 3;
                }
                else
                {
                    m_fSpeed = 0;
                }

                m_vDirection = m_vLastDirection;
            }


            m_vLastDirection = m_vDirection;
            fLastTurn -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (m_fSpeed > GameConstants.JohnnyMaxSpeed)
                m_fSpeed = GameConstants.JohnnyMaxSpeed;

            UpdateForStandardAnims(gameTime);

            base.Update(gameTime);
        }
        #endregion
    }
}
