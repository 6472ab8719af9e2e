/*
 * Defines a mine that drifts randomly for a limited time and then explodes. Update adds the
 * elapsed seconds to a timer and nudges the heading before moving. Once the mine is dead or dying,
 * Update adds a single MineExplosion to the map. Events the mine receives are passed on to the
 * object that placed it.
 */
using System;
using Telbemex.GameObjects.Effects;
using Telbemex.Rendering;
using Telbemex.Core;
using Microsoft.Xna.Framework;

namespace Telbemex.GameObjects.Items
{
    class LandMine : GameObject
    {
        /// <summary>
        /// Seconds since the mine was created; Update compares it against m_fMaxExpTime, which is 5
        /// seconds.
        /// </summary>
        float m_fCurrentExpTime;
        float m_fMaxExpTime;

        /// <summary>
        /// Set when the explosion is spawned, so later Update calls that still see m_bDead or
        /// m_bDying do not add a second one.
        /// </summary>
        bool m_bDetonated;

        /// <summary>
        /// Object that placed the mine; it is handed to the explosion and receives every forwarded
        /// event.
        /// </summary>
        GameObject m_Owner;

        public static SoundFXPlayer sfxSpawn = null;

        public LandMine(Vector2 vInitialPos, GameMap theMap, int nTeam,
            GameObject mOwner)
        {
            Initialize(vInitialPos, theMap);
            m_nTeam = nTeam;

            m_fCurrentExpTime = 0.0f;
            m_fMaxExpTime = 5.0f;

            m_Owner = mOwner;
        }

        public override void Initialize(Vector2 vInitialPos, GameMap theMap)
        {
            // Setup sprite
            AnimInfo[] animInfo = new AnimInfo[1];
            // A single animation taken from a 48 by 16 region of the mine sprite sheet.
            animInfo[0].Initialize(new Rectangle(0, 0, 48, 16), 16, 16, 0.3f);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.LandMineSpriteSheet, animInfo, true, true);

            InitSpawnSFXPlayer(ref sfxSpawn, GameConstants.sndMineDropped, true, this);

            m_fSpeed = 0.4f;
            m_bMoving = true;
            m_nHealth = 1;
            m_nDamageDone = 0;
            m_bHasDeathAnim = false;
            m_nValue = 0;

            m_bDetonated = false;

            m_bCanDropPowerup = false;

            m_bDoDefaultAnimBehaviour = true;

            base.Initialize(vInitialPos, theMap);

            m_GameSpriteAnimated.fLayer = GameConstants.fItemLayer;
        }

        public override void Update(GameTime gameTime)
        {
            m_fCurrentExpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // After more than 5 accumulated seconds the mine marks itself dead, and that triggers
            // the explosion further down in the same call.
            if (m_fCurrentExpTime > m_fMaxExpTime)
            {
                m_bDead = true;
            }

            // Bouce around!
            m_vDirection.X += ((float)Program.theGame.m_gameRandomGen.NextDouble() - 0.5f) * 0.3f;
            // With the X line above, each component gets a random nudge in [-0.15, 0.15) per
            // update; Normalize then restores unit length, so each step below is m_fSpeed (0.4)
            // long.
            m_vDirection.Y += ((float)Program.theGame.m_gameRandomGen.NextDouble() - 0.5f) * 0.3f;
            m_vDirection.Normalize();
            m_vPosition += m_vDirection * m_fSpeed;

            if ((m_bDead || m_bDying) && !m_bDetonated)
            {
                m_bDetonated = true;
                // The explosion is placed halfway along m_vCollidedOffset from the mine's position
                // and carries the mine's team and owner.
                m_Map.AddObject(new MineExplosion(
                    m_vPosition + m_vCollidedOffset * 0.5f, m_Map, m_nTeam, m_Owner));
            }

            // Update animation and pos
            base.Update(gameTime);
        }

        public override void NotifyOfEvent(GameConstants.ENTITY_EVENT eEvent, GameObject sender)
        {
            // Forward event to the owner
            m_Owner.NotifyOfEvent(eEvent, sender);
        }

    }
}
