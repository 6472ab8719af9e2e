/*
 * Carries one shot from spawn to hit. The Basic inits build the sprite and the shared spawn sound
 * for the pellet, laser and machine-gun shots. Update moves only those shots in a straight line
 * and ends them past their range; derived bullets move themselves and reach only the shared base
 * update. On contact the bullet may leave a hit flash. Every event it raises goes on to whoever
 * fired it.
 */
using System;
using Microsoft.Xna.Framework;
using Telbemex.Core;
using Telbemex.Rendering;
using Telbemex.GameObjects.Effects;

namespace Telbemex.GameObjects
{
    /// <summary>
    /// A shot. The plain pellet, laser and machine-gun shots fly straight from here; the derived
    /// bullets move, range-check and animate themselves before they call Update.
    /// </summary>
    public class Bullet : GameObject
    {
        /// <summary>
        /// Receives every event the bullet raises; with no owner set, events are dropped.
        /// </summary>
        public GameObject m_Owner;
        /// <summary>
        /// Origin for the range check in Update: straight-line distance from here, not the length
        /// of the path flown.
        /// </summary>
        public Vector2 m_vInitialPos;
        /// <summary>
        /// Compared with a strict greater-than, so a shot exactly this far out still lives.
        /// </summary>
        public float m_fMaxDistance;
        public bool bHasHitAnim;
        /// <summary>
        /// Colour of the flash left where the bullet hits.
        /// </summary>
        public Color crHitCol;

        /// <summary>
        /// One player per shot kind, shared by every bullet of that kind because they are static.
        /// </summary>
        public static SoundFXPlayer sfxPellet;
        public static SoundFXPlayer sfxLaser;
        public static SoundFXPlayer sfxMachineGun;

        /// <summary>
        /// Set by the Basic inits: only those shots are moved by Bullet itself.
        /// </summary>
        bool m_bPlainShot;

        public Bullet()
        {
            crHitCol = Color.White;
        }

        public virtual void Initialize(Vector2 vInitialPos, GameMap theMap, float fMaxDistance, Vector2 vDirection, float fSpeed, int nTeam)
        {
            m_vInitialPos = vInitialPos;
            m_fMaxDistance = fMaxDistance;
            m_vDirection = vDirection;
            // Kept at unit length, so m_fSpeed alone sets how far the shot moves each update.
            m_vDirection.Normalize();
            m_fSpeed = fSpeed;
            m_nTeam = nTeam;

            // One hit ends a bullet unless the caller raises its health afterwards.
            m_nHealth = 1;
            m_nMaxHealth = 1;

            base.Initialize(vInitialPos, theMap);

            // Only a sprite built before this call gets its layer and rotation here; the laser and
            // machine-gun inits build theirs first.
            if (m_GameSpriteAnimated != null)
            {
                m_GameSpriteAnimated.fLayer = GameConstants.fBulletLayer;
                // Rotation 0 points up the screen: a shot going up, (0,-1), gets atan2(0, 1) = 0,
                // and one going right, (1,0), gets atan2(1, 0) = π/2.
                m_GameSpriteAnimated.FRotation = (float)Math.Atan2(m_vDirection.X, -m_vDirection.Y);
            }
        }

        /// <summary>
        /// The plain pellet; Initialize follows.
        /// </summary>
        public void BasicBulletInit()
        {
            AnimInfo[] animInfoBullet = new AnimInfo[1];
            animInfoBullet[0].Initialize(new Rectangle(0, 0, 32, 8), 8, 8, 0.2f);
            BasicShotInit(GameConstants.BBBulletSpriteSheet, animInfoBullet);

            // Passed by ref so the call works on the shared static field, not on a copy.
            InitSpawnSFXPlayer(ref sfxPellet, GameConstants.sndPelletPath, true, this);
        }

        public void BasicLaserInit(Vector2 vInitialPos, GameMap theMap, float fMaxDistance, Vector2 vDirection, float fSpeed, int nTeam)
        {
            AnimInfo[] animInfoLaser = new AnimInfo[1];
            animInfoLaser[0].Initialize(new Rectangle(0, 0, 16, 32), 8, 32, 0.1f);
            BasicShotInit(GameConstants.LaserBeamSheet, animInfoLaser);

            InitSpawnSFXPlayer(ref sfxLaser, GameConstants.sndLaser, true, this);
            Initialize(vInitialPos, theMap, fMaxDistance, vDirection, fSpeed, nTeam);
        }

        public void BasicMachineGunInit(Vector2 vInitialPos, GameMap theMap, float fMaxDistance, Vector2 vDirection, float fSpeed, int nTeam)
        {
            AnimInfo[] animInfoMachineGun = new AnimInfo[1];
            animInfoMachineGun[0].Initialize(new Rectangle(0, 0, 16, 8), 8, 8, 0.1f);
            BasicShotInit(GameConstants.MachineGunBullet, animInfoMachineGun);

            InitSpawnSFXPlayer(ref sfxMachineGun, GameConstants.sndMachineGun, true, this);
            Initialize(vInitialPos, theMap, fMaxDistance, vDirection, fSpeed, nTeam);
        }

        void BasicShotInit(string strSheet, AnimInfo[] animInfo)
        {
            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(strSheet, animInfo, true, false);
            // This flag is the only thing that makes Update move the shot; a bullet that never
            // comes through here is left for its own class to move.
            m_bPlainShot = true;
        }

        public override void Update(GameTime gameTime)
        {
            if (m_bPlainShot)
            {
                // Speed is a step per update, not per second. With speed 5 and a range of 200, the
                // shot is 200 out after 40 updates and still alive; it dies on the 41st, at 205.
                m_vPosition += m_vDirection * m_fSpeed;
                // Recomputed each frame, so the sprite keeps facing along the direction if the
                // direction is changed after Initialize.
                m_GameSpriteAnimated.FRotation = (float)Math.Atan2(m_vDirection.X, -m_vDirection.Y);

                if ((m_vPosition - m_vInitialPos).Length() > m_fMaxDistance)
                    m_bDead = true;

                m_GameSpriteAnimated.VPosition = m_vPosition;
                m_GameSpriteAnimated.Update(gameTime);
            }

            // Runs for every bullet, plain or derived, after any movement above.
            base.Update(gameTime);
        }

        public override void HandleCollision(GameObject gOther)
        {
            base.HandleCollision(gOther);

            // A flash appears only if the other object actually took damage from this contact, and
            // only for bullets with bHasHitAnim set.
            if (bHasHitAnim && gOther.m_nDamageDone > 0)
                m_Map.AddObject(new HitEffect(m_vPosition, m_Map, m_nTeam, crHitCol));
        }

        /// <summary>
        /// Kills and hits count for whoever fired the bullet.
        /// </summary>
        public override void NotifyOfEvent(GameConstants.ENTITY_EVENT eEvent, GameObject sender)
        {
            // The base handler is never called, so the bullet keeps nothing of its own events.
            if (m_Owner != null)
                m_Owner.NotifyOfEvent(eEvent, sender);
        }
    }
}
