/*
 * Defines a boss enemy that walks toward the hero along one axis at a time, re-aiming about once a
 * second. Initialize cuts five animations from a sheet of 128-pixel frames, sets up shared death
 * and spawn sounds plus a private single-slot taunt, and sets health, speed and boss flags around
 * the call to the base initializer. Update chooses or keeps a heading, occasionally taunts, lets
 * the base class move and animate, and then replaces the collision rectangle with a narrower box.
 */
using Telbemex.Core;
using Telbemex.Event;
using Telbemex.GameObjects.Items;
using Telbemex.Rendering;
using Microsoft.Xna.Framework;

namespace Telbemex.GameObjects.Chapter3Enemies {
    class Death : GameObject{
        private float fLastTurn;
        private Vector2 m_vLastDirection;
        public static SoundFXPlayer sfxDeath;
        public static SoundFXPlayer sfxSpawn;
        public SoundFXPlayer sfxTaunt;

        public Death(Vector2 vInitialPos, GameMap theMap) {
            Initialize(vInitialPos, theMap);
        }

        public override void Initialize(Vector2 vInitialPos, GameMap theMap) {
            AnimInfo[] animations = new AnimInfo[5];

            // Each animation is one 128-pixel row of the sheet: rows 0 to 3 hold four frames
            // (width 512), and the death row at y 512 holds ten frames (width 1280).
            int nBossSize = 128;

            animations[0].Initialize(new Rectangle(0, 0, nBossSize * 4, nBossSize), nBossSize, nBossSize, 0.3f);           //Walk up.
            animations[1].Initialize(new Rectangle(0, nBossSize, nBossSize * 4, nBossSize), nBossSize, nBossSize, 0.3f);           //Walk down.
            animations[2].Initialize(new Rectangle(0, nBossSize * 2, nBossSize * 4, nBossSize), nBossSize, nBossSize, 0.3f);           //Walk left.
            animations[3].Initialize(new Rectangle(0, nBossSize * 3, nBossSize * 4, nBossSize), nBossSize, nBossSize, 0.3f);           //Walk right.
            animations[4].Initialize(new Rectangle(0, nBossSize * 4, nBossSize * 10, nBossSize), nBossSize, nBossSize, 0.7f);      //Death.


            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.DeathSheet, animations, true, true);

            // The static players are passed by ref, so the helpers can assign the fields shared by
            // every Death instance.
            GameObject.InitDeathSFXPlayer(ref sfxDeath, GameConstants.DeathDeathSound, true, this);
            GameObject.InitSpawnSFXPlayer(ref sfxSpawn, GameConstants.DeathSpawnSound, true, this);
            // One slot with stop-to-play set, so a new taunt restarts the current one instead of
            // overlapping it.
            sfxTaunt = new SoundFXPlayer(GameConstants.DeathTauntSound, true, 1);



            m_fSpeed = 1.3f;

            m_bMoving = false;

            m_nHealth = 50000;
            m_nMaxHealth = 50000;

            m_bHasDeathAnim = true;
            m_fDeathDelay = 1;
            m_nValue = GameConstants.Johnny6ScoreValue;

            fLastTurn = 0;

            

            m_bCanDropPowerup = true;

            AddSpawning(GameConstants.SpawningPath64x64, 320, 64, 64, 64, 0.5f);

            // Boss flag, special-damage flag and draw layer are set after base.Initialize, so they
            // keep these values whatever it assigns to the same fields.
            base.Initialize(vInitialPos, theMap);

            m_bIsBoss = true;
            m_bAvoidSpecialDamage = true;

            m_GameSpriteAnimated.fLayer = GameConstants.fBossLayer;

        }

        /// <summary>
        /// Acid spills deal no special damage to this boss (modifier 0); every other object keeps
        /// the normal multiplier of 1.
        /// </summary>
        public override int ComputeSpecialDamageModifier(GameObject gObj) {
            if (gObj.GetType() == typeof(AcidSpill)) {
                return 0;
            }
            else
                return 1;
        }


        public override void Update(GameTime gameTime) {

            ResetDirection();

            //Once the turn timer runs out, pick a new direction.
            if (fLastTurn < 0) {
                //Move towards the hero
                m_vDirection = m_Map.m_mHero.m_vPosition - m_vPosition;

                //Move Either X or Y direction.
                if (m_vDirection.Length() > 5) {
                    // Zeroing the smaller component keeps motion on one axis: an offset of (100,
                    // -40) becomes (100, 0), and (30, -90) becomes (0, -90).
                    if (System.Math.Abs(m_vDirection.X) > System.Math.Abs(m_vDirection.Y)) {
                        m_vDirection.Y = 0;
                    }
                    else {
                        m_vDirection.X = 0;
                    }
                    
                    // The one-second timer restarts only when the hero is more than 5 units away;
                    // closer than that, fLastTurn stays negative and the boss re-aims on the next
                    // frame.
                    fLastTurn = 1;
                }
                
            }
            else {
                //Keep moving the last direction.
                m_vDirection = m_vLastDirection;
            }

            // Next(1000) returns 0 to 999, so each Update call has a 1-in-1000 chance to taunt.
            if (m_Map.m_mapRandomGen.Next(1000) == 1) {
                sfxTaunt.PlaySound();
            }

            // Remembered so that frames between turns reuse the same heading.
            m_vLastDirection = m_vDirection;
            fLastTurn -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            
            UpdateForStandardAnims(gameTime);

            base.Update(gameTime);
            //Override the collision rects for this.
            m_colRect.Width = 35;
            // Applied after base.Update, so it overrides the rectangle the base computed this
            // frame: 35 wide and 100 tall, shifted 45 right and 10 down inside the 128-pixel
            // frame.
            m_colRect.X += 45;
            m_colRect.Y += 10;
            m_colRect.Height = 100;
            
        }

    }
}
