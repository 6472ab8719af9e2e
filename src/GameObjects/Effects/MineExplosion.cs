/*
 * Creates a short-lived explosion that plays its animation, is marked dead once more than one
 * second has gone by, and forwards every event it receives to the object that created it. The two
 * constructors differ only in whether the damage stays at the default 1 set by Initialize or is
 * replaced by a given amount.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Telbemex.Rendering;
using Telbemex.Core;

namespace Telbemex.GameObjects.Effects
{
    class MineExplosion : GameObject
    {
        private float m_fCurrentExpTime;
        private float m_fMaxExpTime;
        private GameObject m_Owner;

        public static SoundFXPlayer sfxSpawn;

        public MineExplosion(Vector2 vInitialPos, GameMap theMap, int nTeam, GameObject mOwner)
        {
            // Initialize runs first, so the fields set after it, including the owner, are not
            // overwritten by it.
            Initialize(vInitialPos, theMap);
            m_nTeam = nTeam;
            m_fCurrentExpTime = 0;
            m_fMaxExpTime = 1f;
            m_Owner = mOwner;
        }

        public MineExplosion(Vector2 vInitialPos, GameMap theMap, int nTeam, GameObject mOwner, int nDmg)
        {
            Initialize(vInitialPos, theMap);
            m_nTeam = nTeam;
            m_fCurrentExpTime = 0;
            m_fMaxExpTime = 1f;
            m_Owner = mOwner;
            // This overload deals nDmg instead of the default 1.
            m_nDamageDone = nDmg;
        }

        public override void Initialize(Vector2 vInitialPos, GameMap theMap)
        {
            AnimInfo[] animations = new AnimInfo[1];
            // A 576-pixel strip of 48x48 frames gives 12 frames.
            animations[0].Initialize(new Rectangle(0, 0, 576, 48), 48, 48, 0.5f);
            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.MineExplosion, animations, true, false);
            // The spawn player is static and shared by all explosions; each new explosion sets its
            // instance count to 15 again.
            InitSpawnSFXPlayer(ref sfxSpawn, GameConstants.sndMineExplosion, false, this);
            sfxSpawn.SetInstanceCount(15);
            m_fSpeed = 0;
            m_bMoving = false;
            m_nHealth = 10000;
            m_nDamageDone = 1;
            m_bHasDeathAnim = false;
            m_nValue = 0;
            m_bCanDropPowerup = false;
            m_bDoDefaultAnimBehaviour = true;
            base.Initialize(vInitialPos, theMap);
            // The layer is set after base.Initialize on the sprite created above.
            m_GameSpriteAnimated.fLayer = GameConstants.fEffectLayer;
        }
        public override void Update(GameTime gameTime)
        {
            // Elapsed time accumulates; the first update past one second marks the explosion dead,
            // and base.Update still runs on that update.
            m_fCurrentExpTime += (float)(gameTime.ElapsedGameTime.TotalSeconds);
            if (m_fCurrentExpTime > m_fMaxExpTime)
                m_bDead = true;

            base.Update(gameTime);
        }

        public override void NotifyOfEvent(GameConstants.ENTITY_EVENT eEvent, GameObject sender)
        {
            // Every event is passed straight to the owner given at construction, so that object
            // learns what its explosion did; unlike ShotgunBlast, there is no null check here.
            m_Owner.NotifyOfEvent(eEvent, sender);
        }
    }
}
