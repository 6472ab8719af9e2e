/*
 * Boss goo projectile that flies straight for 0.2 s, then steers toward the hero every frame
 * unless bFlyStraight is set. It adds a small random wobble each frame and dies once past its
 * maximum distance from spawn. Its sprite rotates to face the travel direction, and events are
 * forwarded to the owner.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Telbemex.Rendering;
using Telbemex.GameObjects;
using Telbemex.Core;

namespace Telbemex.GameObjects.Weapons.Bullets
{
    class SpiderGoo : Bullet
    {
        float fStraightTimer;
        /// <summary>
        /// Spawn sound shared by all goo shots.
        /// </summary>
        public static SoundFXPlayer SpawnSfx;
        //Internal Flag
        public bool bFlyStraight;

        public override void Initialize(Vector2 vInitialPos, GameMap theMap, float fMaxDistance, Vector2 vDirection, float fSpeed, int nTeam)
        {
            AnimInfo[] aniInfo = new AnimInfo[1];
            aniInfo[0].Initialize(new Rectangle(0, 0, 96, 32), 32, 32, 0.2f);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.SpiderBossGoo, aniInfo, true, true);

            //Facing direction
            m_GameSpriteAnimated.FRotation = (float)Math.Atan2(vDirection.X, -vDirection.Y);

            InitSpawnSFXPlayer(ref SpawnSfx, GameConstants.SpiderBossGooSnd, true, this);

            base.Initialize(vInitialPos, theMap, fMaxDistance, vDirection, fSpeed, nTeam);
            m_nHealth = 1000;
            m_nMaxHealth = 1000;
            fStraightTimer = 0.2f;
        }

        public override void Update(GameTime gameTime)
        {
            m_vPosition += m_vDirection * m_fSpeed;
            fStraightTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (!bFlyStraight)
            {
                Vector2 vDir = m_Map.m_mHero.m_vPosition - m_vPosition;
                // Homing waits for the straight timer and stops within 32 pixels of the hero,
                // where the goo keeps its last heading.
                if (fStraightTimer < 0 && vDir.Length() > 32)
                {
                    vDir.Normalize();
                    m_vDirection = vDir;
                }
            }

            //Random 2d dir for some jostle
            m_vDirection.X += ((float)Program.theGame.m_gameRandomGen.NextDouble()-0.5f) * 0.1f;
            m_vDirection.Y += ((float)Program.theGame.m_gameRandomGen.NextDouble()-0.5f) * 0.1f;

            // Rotation is taken before normalizing, which doesn't change the angle.
            m_GameSpriteAnimated.FRotation = (float)Math.Atan2(m_vDirection.X, -m_vDirection.Y);

            m_vDirection.Normalize();

            if ((m_vPosition - this.m_vInitialPos).Length() > m_fMaxDistance)
                m_bDead = true;

            m_GameSpriteAnimated.VPosition = m_vPosition;
            m_GameSpriteAnimated.Update(gameTime);

            base.Update(gameTime);
        }

        public override void NotifyOfEvent(GameConstants.ENTITY_EVENT eEvent, GameObject sender)
        {
            if (this.m_Owner != null)
                this.m_Owner.NotifyOfEvent(eEvent, sender);
        }
    }
}
