/*
 * Implements a flamethrower bullet that starts just ahead of the shooter, travels with a random
 * wobble and dies after a set distance. Initialize builds the sprite and offsets the start point.
 * It also plays a sound shared by all flames, unless bMakeSpawnSound was cleared before the call.
 * Update moves, jitters and range-checks the flame and refreshes the sprite before the base
 * update.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Telbemex.Rendering;

namespace Telbemex.GameObjects.Weapons.Bullets
{
    class Flame : Bullet
    {
        public bool bMakeSpawnSound;
        public static Telbemex.Core.SoundFXPlayer flameSnd;

        public Flame()
        {
            bMakeSpawnSound = true;
        }

        public override void Initialize(Vector2 vInitialPos, GameMap theMap, float fMaxDistance, Vector2 vDirection, float fSpeed, int nTeam)
        {
            AnimInfo[] animInfoBullet = new AnimInfo[1];
            animInfoBullet[0].Initialize(new Rectangle(0, 0, 64, 16), 16, 16, 0.2f);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.FlameThrowerSpriteSheet, animInfoBullet, true, true);

            if (flameSnd == null)
                flameSnd = new Core.SoundFXPlayer(GameConstants.FlameSound, true);
            if (bMakeSpawnSound)
                flameSnd.PlaySound();

            m_vDirection = vDirection;
            m_vDirection.Normalize();
            // The direction is normalized first, so the start point is pushed exactly 16 pixels
            // along the aim.
            vInitialPos += m_vDirection * 16;

            base.Initialize(vInitialPos, theMap, fMaxDistance, vDirection, fSpeed, nTeam);

            m_nMaxHealth = 100;
            m_nHealth = 100;
            m_nDamageDone = 4;
            bHasHitAnim = true;
            crHitCol = Color.Black;
            m_bDontFlash = true;
        }

        public override void Update(GameTime gameTime)
        {
            m_vPosition += m_vDirection * m_fSpeed;

            // Each axis shifts by a random amount in [-0.05, 0.05) before renormalizing. The
            // heading therefore drifts a little every frame while the step stays m_fSpeed per
            // update.
            m_vDirection.X += ((float)(Program.theGame.m_gameRandomGen.NextDouble() - 0.5f)) * 0.1f;
            m_vDirection.Y += ((float)(Program.theGame.m_gameRandomGen.NextDouble() - 0.5f)) * 0.1f;
            m_vDirection.Normalize();

            if ((m_vPosition - m_vInitialPos).Length() > m_fMaxDistance)
                m_bDead = true;

            m_GameSpriteAnimated.VPosition = m_vPosition;
            m_GameSpriteAnimated.Update(gameTime);

            base.Update(gameTime);
        }

        public override void NotifyOfEvent(GameConstants.ENTITY_EVENT eEvent, GameObject sender)
        {
            // Events are passed on only when an owner has been set.
            if (m_Owner != null)
                m_Owner.NotifyOfEvent(eEvent, sender);
        }
    }
}
