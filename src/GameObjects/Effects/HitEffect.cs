/*
 * Shows a short, stationary hit flash in a given colour on the effect layer and removes itself
 * after about a tenth of a second. The constructor builds the sprite through Initialize, then sets
 * the team and tints the sprite. Update ages the effect each frame and marks it dead once its
 * lifetime has passed.
 */
using Microsoft.Xna.Framework;
using Telbemex.Rendering;
using Microsoft.Xna.Framework.Graphics;

namespace Telbemex.GameObjects.Effects
{
    class HitEffect : GameObject
    {
        float m_fCurrentExpTime;
        float m_fMaxExpTime;
        Color m_crColor;

        public HitEffect(Vector2 vInitialPos, GameMap theMap, int nTeam, Color crColor)
        {
            Initialize(vInitialPos, theMap);
            m_nTeam = nTeam;
            m_fCurrentExpTime = 0;
            m_fMaxExpTime = 0.1f;
            m_crColor = crColor;
            m_GameSpriteAnimated.rgbaColor = m_crColor;
            m_nDamageDone = 0;
        }

        public override void Initialize(Vector2 vInitialPos, GameMap theMap)
        {

            AnimInfo[] animInfoHitEffect = new AnimInfo[1];
            // A 24x8 strip of 8x8 frames gives three frames at 0.1 seconds each.
            animInfoHitEffect[0].Initialize(new Rectangle(0, 0, 24, 8), 8, 8, 0.1f);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.TargetHitSpriteSheet, animInfoHitEffect, true,  false);

            m_fSpeed = 0;   // stationary
            m_bMoving = false;
            m_nHealth = 10000;
            m_nDamageDone = 0;
            m_bHasDeathAnim = false;
            m_nValue = 0;       // worthless
            m_bCanDropPowerup = false;
            m_bDoDefaultAnimBehaviour = true;

            base.Initialize(vInitialPos, theMap);

            m_GameSpriteAnimated.fLayer = GameConstants.fEffectLayer;
        }

        public override void Update(GameTime gameTime)
        {
            m_fCurrentExpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The test is strictly greater, so the effect is still alive on a frame where its age
            // equals exactly 0.1 seconds.
            if (m_fCurrentExpTime > m_fMaxExpTime)
                m_bDead = true;
            base.Update(gameTime);
        }
    }
}
