/*
 * Shows a stationary explosion effect that deals damage for a given team and passes its damage and
 * kill events to the object that caused it. The constructors run Initialize first and then set the
 * team, the timer and the owner. Update adds elapsed seconds and marks the explosion dead once
 * more than one second has passed.
 */
using Telbemex.Rendering;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Telbemex.Core;

namespace Telbemex.GameObjects.Effects
{
    class Explosion : GameObject
    {
        float m_fCurrentExpTime;
        float m_fMaxExpTime;

        GameObject m_Owner;

        public static SoundFXPlayer sfxSpawn;

        /*
         * Inputs should be current position relative to map
         * and map in which this object resides 
         */
        public Explosion(Vector2 vInitialPos, GameMap theMap, int nTeam, GameObject mOwner)
        {
            Initialize(vInitialPos, theMap);
            // Set after Initialize, so this team replaces whatever team the base initialization
            // assigns.
            m_nTeam = nTeam;
            
            m_fCurrentExpTime = 0f;
            m_fMaxExpTime = 1f;

            m_Owner = mOwner;
        }
        /// <summary>
        /// This overload deals nDmg instead of the default 1.
        /// </summary>
        public Explosion(Vector2 vInitialPos, GameMap theMap, int nTeam, GameObject mOwner, int nDmg)
        {
            Initialize(vInitialPos, theMap);
            m_nTeam = nTeam;

            m_fCurrentExpTime = 0f;
            m_fMaxExpTime = 1f;

            m_Owner = mOwner;
            // Set after Initialize, which assigns a damage of 1, so the requested damage is the
            // one that stays.
            m_nDamageDone = nDmg;
        }

        /*
        * Override initialize to load appropriate sprites for
        * specific type of enemy
        */
        public override void Initialize(Vector2 vInitialPos, GameMap theMap)
        {
            AnimInfo[] animations = new AnimInfo[1];
            animations[0].Initialize(new Rectangle(0, 0, 96, 32), 32, 32, 0.3f);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.ExplosionSpriteSheet, animations, true, false);

            InitSpawnSFXPlayer(ref sfxSpawn, GameConstants.ExplosionSmallSound, false, this);
            // Runs for every new explosion, each time acting on the single static player that all
            // explosions share.
            sfxSpawn.SetInstanceCount(15);

            m_fSpeed = 0.0f;
            m_bMoving = false;
            m_nHealth = 10000;
            m_nDamageDone = 1;
            m_bHasDeathAnim = false;
            m_nValue = 0;
            m_bCanDropPowerup = false;
            m_bDoDefaultAnimBehaviour = true;

            base.Initialize(vInitialPos, theMap);
            m_GameSpriteAnimated.fLayer = GameConstants.fEffectLayer;

           
        }


        public override void Update(GameTime gameTime)
        {
            m_fCurrentExpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The comparison is strictly greater, so the explosion survives the update on which
            // the total equals exactly 1 second.
            if (m_fCurrentExpTime > m_fMaxExpTime)
            {
                m_bDead = true;
            }
            // base.Update still runs on the same update that sets m_bDead.
            base.Update(gameTime);
        }

        public override void NotifyOfEvent(GameConstants.ENTITY_EVENT eEvent, GameObject sender)
        {
            // Forwards the event so damage and kills caused by the explosion are reported to the
            // object that created it. mOwner must not be null, because it is dereferenced here.
            m_Owner.NotifyOfEvent(eEvent, sender);
        }
    }
}
