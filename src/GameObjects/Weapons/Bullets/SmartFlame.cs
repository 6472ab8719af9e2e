/*
 * Flame bullet that flies straight for about a second. After that, on each frame it has a 1-in-50
 * chance to turn toward the map's hero. It dies once it strays past its maximum distance from the
 * spawn point. All flames share one sound player, and kill and damage events are passed to the
 * owner.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using Telbemex.Rendering;
using Telbemex.GameObjects;
using Telbemex.Core;

namespace Telbemex.GameObjects.Weapons.Bullets
{
    class SmartFlame : Bullet
    {
        /// <summary>
        /// Shared by every flame; created on first use and played on each spawn.
        /// </summary>
        public static SoundFXPlayer flameSnd;
        /// <summary>
        /// Each flame's own delay before it may turn toward the hero.
        /// </summary>
        public float fChaseTimer;

        public override void Initialize(Vector2 vInitialPos, GameMap theMap, float fMaxDistance, Vector2 vDirection, float fSpeed, int nTeam)
        {
            AnimInfo[] aniInfo = new AnimInfo[1];
            aniInfo[0].Initialize(new Rectangle(0, 0, 64, 16), 16, 16, 0.2f);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.FlameThrowerSpriteSheet, aniInfo, true, true);

            if (flameSnd == null)
            {
                flameSnd = new SoundFXPlayer(GameConstants.FlameSound, true);
            }
            flameSnd.PlaySound();

            //Change direction a bit, spawn at a diff point
            m_vDirection = vDirection;
            m_vDirection.Normalize();
            // The spawn point moves 16 pixels along the shot direction; direction (0, 2) from
            // (100, 100) spawns at (100, 116).
            vInitialPos += m_vDirection * 16;

            base.Initialize(vInitialPos, theMap, fMaxDistance, vDirection, fSpeed, nTeam);

            //Make the Flame hurt harder alittle to kill enemies faster...
            m_nMaxHealth = 600;
            m_nHealth = 600;
            m_nDamageDone = 2;
            fChaseTimer = 1.0f;
        }

        public override void Update(GameTime gameTime)
        {
            // Movement is per frame and is not scaled by elapsed time.
            m_vPosition += m_vDirection * m_fSpeed;
            if (fChaseTimer < 0)
            {
                // Next(50) returns 0 to 49, so the turn has a 1/50 chance per frame once the timer
                // runs out; the new direction is normalized below.
                if (Program.theGame.m_gameRandomGen.Next(50) == 1)
                {
                    m_vDirection = m_Map.m_mHero.m_vPosition - m_vPosition;
                }
            }
            else
                fChaseTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            m_vDirection.Normalize();
            if ((m_vPosition - this.m_vInitialPos).Length() > m_fMaxDistance)
                m_bDead = true;

            m_GameSpriteAnimated.VPosition = m_vPosition;
            m_GameSpriteAnimated.Update(gameTime);

            base.Update(gameTime);
        }

        public override void NotifyOfEvent(GameConstants.ENTITY_EVENT eEvent, GameObject sender)
        {
            // Forwarding lets the shooter, such as the hero's score and combo logic, receive kills
            // credited to the flame.
            if (this.m_Owner != null)
                this.m_Owner.NotifyOfEvent(eEvent, sender);
        }
    }
}
