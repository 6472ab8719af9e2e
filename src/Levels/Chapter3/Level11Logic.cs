/*
 * Runs a ten-wave level. Initialize sets the map art, places four skeletons near the player, sets
 * the wave counters, gives the hero a laser weapon, calls the base setup and starts the chapter
 * music. Update starts the next wave whenever the alive count falls to the EnemyCountOf(0.3f)
 * threshold. It marks the level complete once the wave counter passes the maximum. Kill events
 * lower the alive count only for Skeletons, and may drop a powerup for any killed object.
 */
using Telbemex.GameObjects;
using Telbemex.Rendering;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Telbemex.GameObjects.Chapter3Enemies;
using Telbemex.GameObjects.Hero;
using Telbemex.GameObjects.Effects;
using Telbemex.GameObjects.Weapons;
using Telbemex.UIElements;

namespace Telbemex.Levels.Chapter3
{
    class Level11Logic : GameLevelLogic
    {
        Chapter3Utils utils;

        public Level11Logic(GameMap gameMap) : base(gameMap)
        {
        }

        public override void Initialize()
        {
            m_Map.SetMapSprites(GameConstants.Level11Background, GameConstants.Level11Foreground);

            m_Map.AddObject(new Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));

            m_Map.m_bShowHUD = true;

            // Wave Setup
            m_nMaxWaves = 10;
            m_nCurrentWave = 0;
            m_nEnemiesPerWave = 20;

            // Matches the four skeletons added above, so wave 1 starts once they are thinned out.
            m_nEnemiesAlive = 4;
            m_nEnemiesThisRound = 4;

            m_Map.m_mHero.AddWeapon(new Weapon(0.2f, GameConstants.AMMO_TYPES.Laser, m_Map.m_mHero.m_nTeam,
                                          m_Map.m_mHero, new GameSprite(GameConstants.LaserIcon)), true);

            utils = new Chapter3Utils();

            // Called after the wave fields and weapon are set, so the base setup sees them.
            base.Initialize();

            MediaPlayer.Play(Program.theGame.Content.Load<Song>(GameConstants.Chapter3Music));
            MediaPlayer.Volume = GameConstants.fDefaultMusicVolume;
        }

        public override void Update(GameTime gameTime)
        {
            UpdateLevelRunningTime(gameTime);

            if (m_nCurrentWave <= m_nMaxWaves)
            {
                if (m_nEnemiesAlive <= EnemyCountOf(0.3f))
                {
                    // On the final wave, every enemy must die. Example: wave 10 with 0 alive
                    // raises the counter to 11 and returns. The next Update finds 11 > 10 and sets
                    // IsComplete, so completion lands one frame later.
                    if (m_nCurrentWave == m_nMaxWaves && m_nEnemiesAlive != 0)
                    {
                        return;
                    }

                    m_nCurrentWave++;
                    if (m_nCurrentWave > m_nMaxWaves)
                    {
                        return;
                    }

                    utils.SpawnEnemies(this, 150, false, 0, false, 1.0f, false);
                }
            }
            else
            {
                IsComplete = true;
            }
        }

        public override void Destroy()
        {
            
        }

        public override void HandleEntityEvent(GameConstants.ENTITY_EVENT eEvent, GameObject gObj)
        {
            switch (eEvent)
            {
                case GameConstants.ENTITY_EVENT.KILLED_ENTITY:
                    {
                        // An exact type match, so subclasses of Skeleton and other enemy types do
                        // not lower the count.
                        if (gObj.GetType() == typeof(Skeleton))
                        {
                            m_nEnemiesAlive--;
                        }
                        // Any killed object with the flag can drop a powerup, whatever its type.
                        if (gObj.m_bCanDropPowerup)
                            m_Map.SpawnRandomPowerup(this, gObj);
                    }
                    break;
            }
        }
    }
}
