/*
 * A pickup that drifts slowly toward the hero. When collected, it grants one life and 1000 points,
 * plays a sound, posts a three-second HUD message and marks itself dead. InitializePowerup builds
 * a four-frame 16-pixel idle animation and the pickup sound, then runs the base initializer;
 * Update steers and moves it each frame.
 */
using Telbemex.Core;
using Telbemex.Levels;
using Telbemex.Rendering;
using Telbemex.UIElements.HUD;
using Microsoft.Xna.Framework;

namespace Telbemex.GameObjects.Powerups {
    class ExtraLife : Powerup {
        public static SoundFXPlayer sfxUsed;


        public ExtraLife(Vector2 vInitialPos, GameMap theMap)
            : base(vInitialPos, theMap) {
        }

        public override void InitializePowerup(Vector2 vInitialPos, GameMap theMap) {
            AnimInfo[] animations = new AnimInfo[1];                        //Idle.
            animations[0].Initialize(new Rectangle(0, 0, 64, 16), 16, 16, 1);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.ExtraLifeSheet, animations, false, false);

            m_fSpeed = 0.1f;

            m_bMoving = true;

            m_nHealth = 0;
            m_nValue = 0;
            m_nDamageDone = 0;

            m_bDoDefaultAnimBehaviour = true;

            // sfxUsed is static but reassigned by every ExtraLife, so all instances play through
            // the most recently created player. It has one slot without stop-to-play, so a pickup
            // while the sound is still playing stays silent.
            sfxUsed = new SoundFXPlayer(GameConstants.sndExtraLife, false, 1);


            base.Initialize(vInitialPos, theMap);

            //Item shouldnt be in front of anything.
            m_GameSpriteAnimated.fLayer = GameConstants.fPowerupLayer;
        }

        public override void Update(GameTime gameTime) {
            //Move towards the hero
            m_vDirection = m_Map.m_mHero.m_vPosition - m_vPosition;
            m_vDirection.Normalize();
            // The step is speed times a unit vector, not scaled by elapsed time, so the pickup
            // moves 0.1 units per Update call.
            m_vPosition += m_vDirection * m_fSpeed;

            base.Update(gameTime);
        }

        public override void ApplyPowerupEffect(GameObject gObj) {
            //Extra Life.
            TelbemexCharacter hero = (TelbemexCharacter)gObj;
            // Casts without a check, so the collector must be the hero character.
            hero.m_nLivesRemaining++;
            hero.m_nScore += 1000;
            sfxUsed.PlaySound();
            m_Map.m_HUD.AddMessage(new ScreenMessage("EXTRA LIFE!!", 3));

            m_bDead = true;
        }

    }
}
