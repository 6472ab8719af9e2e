/*
 * A pickup that homes in on the hero and, when collected, restores 100 health, adds 10 points and
 * marks itself dead. InitializePowerup sets a four-frame 16-pixel idle animation, speed and zeroed
 * health, value and damage before the base initializer runs; Update then moves it toward the hero
 * every frame.
 */
using Telbemex.Levels;
using Telbemex.Rendering;
using Telbemex.UIElements.HUD;
using Microsoft.Xna.Framework;

namespace Telbemex.GameObjects.Powerups {
    class Health : Powerup {

        public Health(Vector2 vInitialPos, GameMap theMap)
            : base(vInitialPos, theMap) {
        }

        public override void InitializePowerup(Vector2 vInitialPos, GameMap theMap) {
            AnimInfo[] animations = new AnimInfo[1];                        //Idle.
            // A 64-by-16 strip cut into 16-by-16 frames yields four idle frames.
            animations[0].Initialize(new Rectangle(0, 0, 64, 16), 16, 16, 1);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.HealthPowerupPath, animations, false, false);

            // Units per Update call, unscaled by elapsed time, so it moves 1.5 units each frame,
            // fifteen times the extra-life pickup's speed.
            m_fSpeed = 1.5f;

            m_bMoving = true;

            m_nHealth = 0;
            m_nValue = 0;
            m_nDamageDone = 0;

            m_bDoDefaultAnimBehaviour = true;


            // The layer is assigned after this call, so it holds whatever value the base
            // initializer set.
            base.Initialize(vInitialPos, theMap);

            //Item shouldnt be in front of anything.
            m_GameSpriteAnimated.fLayer = GameConstants.fPowerupLayer;
        }

        public override void Update(GameTime gameTime) {
            //Move towards the hero
            m_vDirection = m_Map.m_mHero.m_vPosition - m_vPosition;
            m_vDirection.Normalize();
            m_vPosition += m_vDirection * m_fSpeed;

            base.Update(gameTime);
        }

        public override void ApplyPowerupEffect(GameObject gObj) {
            //Health powerup.
            gObj.AddHealth(100);
            // Assumes the collector is a TelbemexCharacter; any other GameObject makes the cast
            // throw after health was already added.
            TelbemexCharacter hero = (TelbemexCharacter)gObj;
            hero.m_nScore += 10;


            // Marked dead only after the effect is applied, so it cannot be collected twice.
            m_bDead = true;
        }



    }
}
