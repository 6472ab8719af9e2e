/*
 * Implements a bot on the hero's team that appears through a 16x16 portal and moves toward points
 * generated around the player, one axis at a time. Initialize sets up its four-row sprite sheet,
 * its shared spawn sound, its stats and its draw layer around the call to GameObject.Initialize.
 * Update chooses a new heading only when the turn timer has run out, otherwise repeats the last
 * heading, and then hands off to the base update.
 */
using System;
using Telbemex.Rendering;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Telbemex.Core;

namespace Telbemex.GameObjects
{
    class Bots : GameObject
    {
        /// <summary>
        /// Starts at 0, and the test in Update is strictly less than zero. The first Update
        /// therefore reuses the zero m_vLastDirection, and a heading is chosen only once elapsed
        /// time has pushed this value negative.
        /// </summary>
        float fLastTurn;
        /// <summary>
        /// Static, so one player serves every Bots instance. InitSpawnSFXPlayer takes it by ref so
        /// it can set up that shared field in place.
        /// </summary>
        public static SoundFXPlayer sfxSpawn;
        Vector2 m_vLastDirection;

        /*
         * Inputs should be current position relative to map
         * and map in which this object resides 
         */
        public Bots(Vector2 vInitialPos, GameMap theMap)
        {
            Initialize(vInitialPos, theMap);
        }

        /*
        * Override initialize to load appropriate sprites for
        * specific type of enemy
        */
        public override void Initialize(Vector2 vInitialPos, GameMap theMap)
        {
            AnimInfo[] animations = new AnimInfo[4];

            // Each animation is a 48 by 16 strip, and each row starts 16 pixels below the previous
            // one.
            animations[0].Initialize(new Rectangle(0, 0, 48, 16), 16, 16, 0.1f);
            animations[1].Initialize(new Rectangle(0, 16, 48, 16), 16, 16, 0.1f);
            animations[2].Initialize(new Rectangle(0, 32, 48, 16), 16, 16, 0.1f);
            animations[3].Initialize(new Rectangle(0, 48, 48, 16), 16, 16, 0.1f);
            
            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.BotSheet,
                animations, true, true);

            InitSpawnSFXPlayer(ref sfxSpawn, GameConstants.sndBotSpawn, true, this);

            m_fSpeed = GameConstants.JohnnyBaseSpeed;
            m_bMoving = false;
            m_nHealth = 25;
            m_nMaxHealth = 25;
            m_bHasDeathAnim = false;
           
            m_nValue = GameConstants.Johnny5ScoreValue;
            m_nDamageDone = 6;
            m_fDeathDelay = 1f;
            // Copies the hero's team value at creation, so a later change to the hero's team does
            // not carry over to existing bots.
            m_nTeam = theMap.m_mHero.m_nTeam;

            fLastTurn = 0f;

            AddSpawning(GameConstants.SpawningPath16x16,
                80, 16, 16, 16, 0.5f);

            base.Initialize(vInitialPos, theMap);

            // Assigned after base.Initialize, so this layer replaces any layer the base call sets.
            m_GameSpriteAnimated.fLayer = GameConstants.fItemLayer;
        }


        public override void Update(GameTime gameTime)
        {
            ResetDirection();
            if (fLastTurn < 0)
            {
                m_vDirection = m_Map.GenerateSpawnAroundPlayer() - m_vPosition;
                // Only a target more than 5 units away is snapped to an axis and restarts the
                // 1-second timer. A nearer target is used as is, the timer stays negative, and a
                // fresh target is drawn on the next update.
                if (m_vDirection.Length() > 5)
                {
                    // Zeroes the smaller component so the bot moves along one axis; for example,
                    // (30, -10) becomes (30, 0). On a tie X is zeroed, because the comparison is
                    // strictly greater.
                    if (Math.Abs(m_vDirection.X) > Math.Abs(m_vDirection.Y))
                        m_vDirection.Y = 0;
                    else
                        m_vDirection.X = 0;
                    fLastTurn = 1.0f;

                }
            }
            else
                m_vDirection = m_vLastDirection;

            m_vLastDirection = m_vDirection;



            
            // Counts down after the heading is chosen, so a timer just reset to 1.0 loses this
            // frame's time right away.
            fLastTurn -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            //If he's getting too speedy, then slow him down
            if (m_fSpeed > GameConstants.JohnnyMaxSpeed)
                m_fSpeed = GameConstants.JohnnyMaxSpeed;

            UpdateForStandardAnims(gameTime);
            
            base.Update(gameTime);
        }
    }
}
