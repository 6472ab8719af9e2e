/*
 * Defines a powerup that moves toward the hero every frame. When an object picks it up, that
 * object gains energy and, as a TelbemexCharacter, score, and the powerup marks itself dead.
 */
using System;
using Telbemex.Rendering;
using Microsoft.Xna.Framework;
using Telbemex.GameObjects;

namespace Telbemex.GameObjects.Powerups
{
    class BlueBull : Powerup
    {

        public BlueBull(Vector2 vInitialPos, GameMap theMap)
            : base(vInitialPos, theMap)
        { }

        public override void InitializePowerup(Vector2 vInitialPos, GameMap theMap)
        {
            AnimInfo[] animations = new AnimInfo[1];
            // A 48 by 16 strip cut into 16 by 16 frames gives three frames.
            animations[0].Initialize(new Rectangle(0, 0, 48, 16), 16, 16, 1.0f);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.BlueBullPowerupPath, animations, false, false);

            // Added in full on every Update and not scaled by elapsed time, so the homing speed
            // depends on the frame rate.
            m_fSpeed = 0.8f;

            m_bMoving = true;

            m_nHealth = 0;
            m_nValue = 0;
            m_nDamageDone = 0;
            m_bDoDefaultAnimBehaviour = true;

            base.Initialize(vInitialPos, theMap);

            // Assigned after base.Initialize, so it replaces whatever fLayer holds once that call
            // returns.
            m_GameSpriteAnimated.fLayer = GameConstants.fPowerupLayer;
        }

        public override void Update(GameTime gameTime)
        {
            // points towards the player
            m_vDirection = m_Map.m_mHero.m_vPosition - m_vPosition;
            // Normalizing makes each step exactly m_fSpeed long, whatever the distance to the
            // hero.
            m_vDirection.Normalize();
            m_vPosition += m_vDirection * m_fSpeed;

            base.Update(gameTime);
        }

        public override void ApplyPowerupEffect(GameObject gObj)
        {
            gObj.AddEnergy(100);
            // Throws InvalidCastException if anything other than a TelbemexCharacter picks this
            // up.
            TelbemexCharacter hero = (TelbemexCharacter)gObj;
            hero.m_nScore += 10;
            
            // Marked dead only after the energy and score are applied, so one pickup gives 100
            // energy and 10 score.
            m_bDead = true;
        }
    }
}
