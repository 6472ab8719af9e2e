/*
 * A bullet whose heading wobbles randomly each frame while its sprite rotates to match. It dies
 * once it is farther from its start point than the maximum distance. On the first frame it is
 * dying, it stops its launch sound and spawns a single explosion. Entity events are passed on to
 * the owner instead of being handled here.
 */
using System;
using Microsoft.Xna.Framework;
using Telbemex.Core;
using Telbemex.Rendering;
using Telbemex.GameObjects.Effects;

namespace Telbemex.GameObjects.Weapons.Bullets
{
    class Rocket : Bullet
    {
        bool m_bExploded;
        public static SoundFXPlayer sfxSpawn;

        public override void Initialize(Vector2 vInitialPos, GameMap theMap, float fMaxDistance, Vector2 vDirection, float fSpeed, int nTeam)
        {
            AnimInfo[] animRocket = new AnimInfo[1];
            animRocket[0].Initialize(new Rectangle(0, 0, 32, 16), 16, 16, 0.2F);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.RocketSpriteSheet, animRocket, true, true);

            // Atan2(X, -Y) makes 0 point up. Direction (0,-1) gives 0, and (1,0) gives π/2.
            m_GameSpriteAnimated.FRotation = (float)Math.Atan2(vDirection.X, -vDirection.Y);

            InitSpawnSFXPlayer(ref sfxSpawn, GameConstants.sndRocketLauncherPath, true, this);

            m_bExploded = false;

            base.Initialize(vInitialPos, theMap, fMaxDistance, vDirection, fSpeed, nTeam);
        }

        public override void Update(GameTime gameTime)
        {
            // The rocket moves before the wobble, so each random nudge takes effect on the next
            // frame's step.
            m_vPosition += m_vDirection * m_fSpeed;
            // Each component shifts by up to ±0.05. The normalize below restores unit length, so
            // the step stays m_fSpeed per frame.
            m_vDirection.X += (((float)Program.theGame.m_gameRandomGen.NextDouble() - 0.5f) * 0.1f);
            m_vDirection.Y += (((float)Program.theGame.m_gameRandomGen.NextDouble() - 0.5f) * 0.1f);

            m_GameSpriteAnimated.FRotation = (float)Math.Atan2(m_vDirection.X, -m_vDirection.Y);

            m_vDirection.Normalize();
            // This is straight-line distance from the start point, not path length, so the wobble
            // can make the rocket travel farther than m_fMaxDistance.
            if ((m_vPosition - m_vInitialPos).Length() > m_fMaxDistance)
            {
                m_bDead = true;
            }

            m_GameSpriteAnimated.VPosition = m_vPosition;
            m_GameSpriteAnimated.Update(gameTime);

            // m_bExploded makes sure only one explosion is spawned, even though m_bDying stays set
            // across later frames.
            if (m_bDying && !m_bExploded)
            {
                sfxSpawn.StopAllInstance();
                m_bExploded = true;
                // The explosion is placed halfway along the collision offset.
                m_Map.AddObject(new Explosion(m_vPosition + m_vCollidedOffset * 0.5F, m_Map, m_nTeam, m_Owner));
            }
            
            base.Update(gameTime);
        }

        /// <summary>
        /// Does not call the base handler. With no owner, the event is dropped.
        /// </summary>
        public override void NotifyOfEvent(GameConstants.ENTITY_EVENT eEvent, GameObject sender)
        {
            if (m_Owner != null)
            {
                m_Owner.NotifyOfEvent(eEvent, sender);
            }
        }
    }
}
