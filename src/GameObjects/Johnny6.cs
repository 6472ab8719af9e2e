/*
 * Defines an enemy that walks toward the hero along one axis at a time, re-aiming about once per
 * second. On any frame it may also reappear near the hero or fire a red bullet at the hero.
 * Initialize sets up a five-row sprite sheet, the shared sounds and its stats before handing off
 * to GameObject.Initialize. Update picks the direction and the random actions, then lets the base
 * class move and animate it.
 */
using System;
using Telbemex.Rendering;
using Telbemex.Core;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Telbemex.GameObjects
{
    class Johnny6 : GameObject
    {
        /// <summary>
        /// Seconds until the next re-aim; a negative value means aim now.
        /// </summary>
        float fLastTurn;
        Vector2 m_vLastDirection;
        float fActionTime;

        /// <summary>
        /// Static, so one player serves all instances; it is passed by ref to the base init
        /// helpers.
        /// </summary>
        public static SoundFXPlayer sfxSpawn;
        public static SoundFXPlayer sfxDeath;

        public Johnny6(Vector2 vInitialPos, GameMap theMap)
        {
            Initialize(vInitialPos, theMap);
        }

        public override void Initialize(Vector2 vInitialPos, GameMap theMap)
        {
            AnimInfo[] Walk = new AnimInfo[5];

            int nWidthPerAnimStep = 64;
            int nHeightPerAnimStep = 64;

            // Each sheet row is one sequence of three 64-pixel frames; rows 0 to 3 use 0.1 and the
            // fifth row 0.7.
            Walk[0].Initialize(new Rectangle(0, 0, nWidthPerAnimStep * 3, nHeightPerAnimStep), nWidthPerAnimStep, nHeightPerAnimStep, 0.1f);
            Walk[1].Initialize(new Rectangle(0, nHeightPerAnimStep, nWidthPerAnimStep * 3, nHeightPerAnimStep), nWidthPerAnimStep, nHeightPerAnimStep, 0.1f);
            Walk[2].Initialize(new Rectangle(0, nHeightPerAnimStep * 2, nWidthPerAnimStep * 3, nHeightPerAnimStep), nWidthPerAnimStep, nHeightPerAnimStep, 0.1f);
            Walk[3].Initialize(new Rectangle(0, nHeightPerAnimStep * 3, nWidthPerAnimStep * 3, nHeightPerAnimStep), nWidthPerAnimStep, nHeightPerAnimStep, 0.1f);
            Walk[4].Initialize(new Rectangle(0, nHeightPerAnimStep * 4, nWidthPerAnimStep * 3, nHeightPerAnimStep), nWidthPerAnimStep, nHeightPerAnimStep, 0.7f);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.Johnny6SpriteSheet, Walk, true, true);

            InitDeathSFXPlayer(ref sfxDeath, GameConstants.J5DeathSoundPath, true, this);
            InitSpawnSFXPlayer(ref sfxSpawn, GameConstants.J6SpawnSoundPath, true, this);

            m_fSpeed = 0.9f;
            m_bMoving = false;
            m_nHealth = 150;
            m_nMaxHealth = 150;
            m_bHasDeathAnim = true;
            m_fDeathDelay = 1.0f;
            m_nValue = GameConstants.Johnny6ScoreValue;
            fLastTurn = 0;
            m_bCanDropPowerup = true;

            AddSpawning(GameConstants.SpawningPath64x64, 320, 64, 64, 64, 0.5f);

            base.Initialize(vInitialPos, theMap);
        }

        public override void Update(GameTime gameTime)
        {
            // Get a new direction to go in
            ResetDirection();

            // Example: a hero at offset (100, -30) gives (100, 0), a pure horizontal move, and
            // that axis is then held for one second.
            if (fLastTurn < 0)
            {
                // this is the standard AI -
                // move straight towards player
                m_vDirection = m_Map.m_mHero.m_vPosition - m_vPosition;
                // Within 5 units the raw offset is kept and fLastTurn stays negative, so the aim
                // is recomputed next frame.
                if (m_vDirection.Length() > 5)
                {
                    if (Math.Abs(m_vDirection.X) > Math.Abs(m_vDirection.Y))
                    {
                        m_vDirection.Y = 0;
                    }
                    else
                    {
                        m_vDirection.X = 0;
                    }
                    fLastTurn = 1;
                }
            }
            else
            {
                // maintain direction of travel
                m_vDirection = m_vLastDirection;
            }

            m_vLastDirection = m_vDirection;

            // Chance to "teleport"
            if (Program.theGame.m_gameRandomGen.Next(400) == 1 && !m_bDying && !m_bDead)
            {
                m_bSpawning = true;
                // Moves to the hero's position plus 96 times the reverse of the hero's direction;
                // if the hero's direction is zero, it lands on the hero's position.
                Vector2 teleDir = m_Map.m_mHero.m_vDirection * -1;
                teleDir *= 96;
                AddSpawning(GameConstants.SpawningPath64x64, 320, 64, 64, 64, 0.5f);
                m_vPosition = m_Map.m_mHero.m_vPosition + teleDir;
            }

            // Chance to shoot
            if (Program.theGame.m_gameRandomGen.Next(300) == 1 && !m_bDying && !m_bDead)
            {
                Bullet magBul = new Bullet();
                magBul.BasicBulletInit();
                magBul.Initialize(m_vPosition, m_Map, 1000, m_Map.m_mHero.m_vPosition - m_vPosition, 3, m_nTeam);
                magBul.m_nMaxHealth = 100;
                magBul.m_nHealth = 100;
                magBul.m_GameSpriteAnimated.rgbaColor = Color.Red;
                m_Map.AddObject(magBul);
            }

            // Counted down after the direction logic, so a freshly set 1 lasts about one second of
            // game time.
            fLastTurn -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            // update animations and other things
            UpdateForStandardAnims(gameTime);

            base.Update(gameTime);
        }
    }
}
