/*
 * Makes a shotgun bullet that moves each update, grows while its short animation plays, then holds
 * the last frame and fades out over half a second. Its alpha and its damage both scale with the
 * time left in that fade, so a late hit does less damage. Events it receives are forwarded to its
 * owner when one is set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Telbemex.Rendering;
using Telbemex.Core;

namespace Telbemex.GameObjects.Weapons.Bullets
{
    class ShotgunBlast : Bullet
    {
        /// <summary>
        /// This is public and static, so changing it changes the base damage of every blast,
        /// including ones already in flight.
        /// </summary>
        public static int ShotgunDamageDone = 20;
        float m_fTimeTillDeath;
        public static SoundFXPlayer SpawnSfx;
        public byte nAlpha;

        public override void Initialize(Vector2 vInitialPos, GameMap theMap, float fMaxDistance, Vector2 vDirection, float fSpeed, int nTeam)
        {
            AnimInfo[] anInfo = new AnimInfo[1];
            // A 128x16 strip of 32x16 frames gives 4 frames.
            anInfo[0].Initialize(new Rectangle(0, 0, 128, 16), 32, 16, 0.7f);
            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.ShotgunBlastSpriteSheet, anInfo, true, true);

            // Atan2(x, -y) measures the angle from straight up, and subtracting 90 degrees lines
            // up a sprite drawn pointing right. For direction (1, 0): atan2(1, 0) = 90 degrees,
            // minus 90 = 0, so no rotation.
            m_GameSpriteAnimated.FRotation = (float)Math.Atan2(vDirection.X, -vDirection.Y);
            m_GameSpriteAnimated.FRotation += MathHelper.ToRadians(-90);

            GameObject.InitSpawnSFXPlayer(ref SpawnSfx, GameConstants.ShotgunBlastSound, true, this);
            base.Initialize(vInitialPos, theMap, fMaxDistance, vDirection, fSpeed, nTeam);

            m_nHealth = 50;
            m_nMaxHealth = 50;
            m_nDamageDone = ShotgunDamageDone;
            // Half a second of fade; Update divides by the same 0.5, so both must change together.
            m_fTimeTillDeath = 0.5f;
            nAlpha = 255;
            m_bDontFlash = true;
        }
        public override void Update(GameTime gameTime)
        {
            m_vPosition += m_vDirection * m_fSpeed;
            m_vDirection.Normalize();

            // The blast grows by 0.04 scale per update until the last of its 4 frames, then stops
            // animating and starts the fade countdown.
            if (m_GameSpriteAnimated.GetCurrentSeq().m_nCurrentFrame == m_GameSpriteAnimated.GetCurrentSeq().m_nTotalFrames - 1)
            {
                m_GameSpriteAnimated.GetCurrentSeq().Stop();
                m_fTimeTillDeath -= (float)(gameTime.ElapsedGameTime.TotalSeconds);
                if (m_fTimeTillDeath < 0)
                {
                    m_bDead = true;
                }
            }
            else
                m_GameSpriteAnimated.Scale += 0.04f;

            // The countdown can pass below zero on the last update; the blast has faded by then.
            float fPercRemaining = MathHelper.Max(m_fTimeTillDeath, 0f) / 0.5f;
            // Before the last frame the countdown is still 0.5, so the ratio is 1 and alpha is
            // 255. With 0.25 seconds left, the ratio is 0.5, alpha is 127 and damage is 10.
            nAlpha = (byte)(fPercRemaining * 255);

            m_nDamageDone = (int)(ShotgunDamageDone * fPercRemaining);

            m_GameSpriteAnimated.rgbaColor.A = nAlpha;

            m_GameSpriteAnimated.VPosition = m_vPosition;
            m_GameSpriteAnimated.Update(gameTime);
            base.Update(gameTime);
        }
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            base.Draw(gameTime, spriteBatch);
        }
        public override void NotifyOfEvent(GameConstants.ENTITY_EVENT eEvent, GameObject sender)
        {
            // Forwarding happens only when an owner was assigned; otherwise the event is dropped.
            if (this.m_Owner != null)
                m_Owner.NotifyOfEvent(eEvent, sender);
        }
    }
}
