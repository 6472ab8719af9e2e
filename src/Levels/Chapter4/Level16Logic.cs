/*
 * Sets up the first level of chapter 4 and drives its waves. Initialize places the five starting
 * enemies, sets the wave counters to match them, arms the hero, runs the base setup and then
 * starts the chapter music. Each Update checks the living count against a threshold and spawns the
 * next wave through the shared helper. Kill events lower that count, which is the only thing here
 * that lets Update move to a new wave.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Telbemex.GameObjects;
using Telbemex.GameObjects.Chapter4Enemies;
using Telbemex.Rendering;
using Telbemex.Levels.Chapter2;

namespace Telbemex.Levels.Chapter4
{
    /// <summary>
    /// Chapter 4 opening level: starts the chapter music and gives the hero the machine gun, then
    /// runs 7 waves of spiders through Chapter2Utils after four MiniSpiders and one Worm.
    /// </summary>
    class Level16Logic : GameLevelLogic
    {
        /// <summary>
        /// Created in Initialize, so Update depends on Initialize having run first.
        /// </summary>
        Chapter2Utils utils;

        public Level16Logic(GameMap gameMap) : base(gameMap)
        {
        }

        public override void Initialize()
        {
            m_Map.SetMapSprites(GameConstants.Level16Background, GameConstants.Level16Foreground);

            m_Map.AddObject(new MiniSpider(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new MiniSpider(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new MiniSpider(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new MiniSpider(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Worm(m_Map.GenerateSpawnAroundPlayer(), m_Map));

            m_Map.m_bShowHUD = true;

            m_nMaxWaves = 7;
            m_nCurrentWave = 0;
            m_nEnemiesPerWave = 20;

            // Must match the five enemies added above, or the wave threshold test is off from the
            // start.
            m_nEnemiesAlive = 5;
            m_nEnemiesThisRound = 5;
            m_nMaxSpawnPointsThisRound = 5;

            m_Map.m_mHero.AddWeapon(new Weapon(0.1f, GameConstants.AMMO_TYPES.MachineGun, m_Map.m_mHero.m_nTeam,
                                          m_Map.m_mHero, new GameSprite(GameConstants.MachineGunIcon)), true);

            utils = new Chapter2Utils();

            base.Initialize();

            MediaPlayer.Play(Program.theGame.Content.Load<Song>(GameConstants.Chapter4Music));
            MediaPlayer.Volume = GameConstants.fDefaultMusicVolume;
        }

        public override void Update(GameTime gameTime)
        {
            UpdateLevelRunningTime(gameTime);

            // Uses <= so the block still runs on the last wave. With 7 waves, waves 1 to 7 spawn.
            // The level then waits for zero enemies, the counter becomes 8, nothing spawns, and
            // the next Update takes the else branch.
            if (m_nCurrentWave <= m_nMaxWaves)
            {
                if (m_nEnemiesAlive <= EnemyCountOf(0.3f))
                {
                    // On the last wave the threshold alone is not enough: every remaining enemy
                    // must be dead before the counter moves past it.
                    if (m_nCurrentWave == m_nMaxWaves && m_nEnemiesAlive != 0)
                    {
                        return;
                    }

                    m_nCurrentWave++;

                    // Returns before spawning, so finishing the last wave spawns no extra wave;
                    // IsComplete waits for the next Update.
                    if (m_nCurrentWave > m_nMaxWaves)
                    {
                        return;
                    }

                    utils.SpawnEnemies(this, true, true, 1.2f);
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
                        // Only these exact types count toward the living total; other kills still
                        // roll for powerups.
                        if (gObj.GetType() == typeof(MiniSpider) ||
                            gObj.GetType() == typeof(MegaSpider) ||
                            gObj.GetType() == typeof(Worm))
                        {
                            m_nEnemiesAlive--;
                        }
                        // Checked for every kill, counted type or not.
                        if (gObj.m_bCanDropPowerup)
                        {
                            m_Map.SpawnRandomPowerup(this, gObj);
                        }
                        break;
                    }
                default:
                    {
                        //ignore all other events.
                        break;
                    }
            }
        }
    }
}
