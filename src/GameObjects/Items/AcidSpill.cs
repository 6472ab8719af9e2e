/*
 * Places a stationary, damaging acid puddle that grows every frame and expires after three
 * seconds. Initialize sets up its sprite, shared spawn sound and stats. Update ages the puddle,
 * lets the base update run, then enlarges both the sprite and the collision box. Any event the
 * puddle receives is handed to the owner object given at construction.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Telbemex.Rendering;

namespace Telbemex.GameObjects.Items
{
    class AcidSpill:GameObject
    {
        private float m_fCurrentExpTime;
        private float m_fMaxExpTime;
        private GameObject m_Owner;

        public static Core.SoundFXPlayer sfxSpawn;

        public AcidSpill(Vector2 vInitialPos, GameMap theMap, int nTeam, GameObject mOwner)
        {
            Initialize(vInitialPos, theMap);
            m_nTeam = nTeam;
            m_fCurrentExpTime = 0;
            m_fMaxExpTime = 3f;
            m_Owner = mOwner;

        }

        public override void Initialize(Vector2 vInitialPos, GameMap theMap)
        {

            AnimInfo[] animInfoSpill = new AnimInfo[1];
            // A 64x16 strip of 16x16 frames gives four frames at 1.5 seconds each, so only about
            // two of them play during the three-second life.
            animInfoSpill[0].Initialize(new Rectangle(0, 0, 64, 16), 16, 16, 1.5f);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.AcidSpillSpriteSheet, animInfoSpill, true, true);

            InitSpawnSFXPlayer(ref sfxSpawn, GameConstants.sndAcidDropped, true, this);

            m_fSpeed = 0;   // stationary
            m_bMoving = false;
            m_nHealth = 100;
            m_nMaxHealth = 100;
            m_nDamageDone = 100;
            m_bHasDeathAnim = false;
            m_nValue = 0;       // worthless on its own
            m_bCanDropPowerup = false;
            m_bDoDefaultAnimBehaviour = true;
            fScale = 1f;

            base.Initialize(vInitialPos, theMap);

            m_GameSpriteAnimated.fLayer = GameConstants.fItemLayer;
        }

        private float fScale;
        public override void Update(GameTime gameTime)
        {
            m_fCurrentExpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (m_fCurrentExpTime > m_fMaxExpTime)
                m_bDead = true;
            base.Update(gameTime);

            // Growth is per Update call, not per second, and the collision box follows the scaled
            // source rectangle. After 100 updates the scale is 1.8, so a 16x16 frame gives a 28x28
            // box after truncation.
            fScale += 0.008f;
            m_GameSpriteAnimated.Scale = fScale;
            m_colRect.Width = (int)(m_GameSpriteAnimated.RcSource.Width * fScale);
            m_colRect.Height = (int)(m_GameSpriteAnimated.RcSource.Height * fScale);
        }

        public override void NotifyOfEvent(GameConstants.ENTITY_EVENT eEvent, GameObject sender)
        {
            m_Owner.NotifyOfEvent(eEvent, sender);
        }
    }
}
