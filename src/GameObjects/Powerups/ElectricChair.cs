using System;
using Telbemex.Core;
using Telbemex.Rendering;
using Microsoft.Xna.Framework;
using Telbemex.GameObjects;

namespace Telbemex.GameObjects.Powerups
{
    /// <summary>
    /// Drifts toward the hero at 0.8 units per update. Picking it up makes the hero immune to
    /// damage for 10 seconds, during which bosses also take nothing from the hero's touch.
    /// </summary>
    class ElectricChair : Powerup
    {
        /// <summary>
        /// Static and created by the first chair, so every chair shares one player.
        /// </summary>
        public static SoundFXPlayer sfxUsed;

        public ElectricChair(Vector2 vInitialPos, GameMap theMap)
            : base(vInitialPos, theMap)
        { }

        public override void InitializePowerup(Vector2 vInitialPos, GameMap theMap)
        {
            AnimInfo[] animChair = new AnimInfo[1];
            // One 64x16 strip of 16x16 frames gives four frames.
            animChair[0].Initialize(new Rectangle(0, 0, 64, 16), 16, 16, 1.0f);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.ElectricChairPowerupPath, animChair, false, false);

            m_fSpeed = 0.8f;

            m_bMoving = true;

            // Zero value and damage: the payoff comes only from ApplyPowerupEffect.
            m_nHealth = 0;
            m_nValue = 0;
            m_nDamageDone = 0;
            m_bDoDefaultAnimBehaviour = true;

            if (sfxUsed == null)
            {
                sfxUsed = new SoundFXPlayer(GameConstants.sndImmunity, false, 1);
            }

            base.Initialize(vInitialPos, theMap);

            m_GameSpriteAnimated.fLayer = GameConstants.fPowerupLayer;
        }

        public override void Update(GameTime gameTime)
        {
            // points towards the player
            m_vDirection = m_Map.m_mHero.m_vPosition - m_vPosition;
            m_vDirection.Normalize();
            m_vPosition += m_vDirection * m_fSpeed;

            base.Update(gameTime);
        }

        public override void ApplyPowerupEffect(GameObject gObj)
        {
            // Ten seconds, as long as a combo lasts. A second chair picked up while immune
            // restarts the timer rather than adding to it.
            gObj.MakeImmune(10.0f);
            sfxUsed.PlaySound();

            m_bDead = true;
        }
    }
}
