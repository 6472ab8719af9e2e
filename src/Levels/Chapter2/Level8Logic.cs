/*
 * Runs a spider wave level. Initialize sets the map art, gives the hero a flame weapon, caps spawn
 * points at five and places two MiniSpiders to match the living count. Update spawns the next wave
 * through Chapter2Utils once the living count falls to the threshold, and completes the level
 * after eight waves. HandleEntityEvent decrements the count for spider kills and may drop a
 * powerup.
 */
using Telbemex.Event;
using Telbemex.GameObjects;
using Telbemex.Rendering;
using Microsoft.Xna.Framework;

namespace Telbemex.Levels.Chapter2 {
    class Level8Logic : GameLevelLogic, IGameEventListener {
        Chapter2Utils utils;

        public Level8Logic(GameMap gameMap)
            : base(gameMap) {
        }


        public override void Initialize() {
            m_Map.SetMapSprites(GameConstants.Level6Background, GameConstants.Level6Foreground);


            m_Map.m_mHero.AddWeapon(new Weapon(0.1f, GameConstants.AMMO_TYPES.Flame, m_Map.m_mHero.m_nTeam, m_Map.m_mHero, new GameSprite(GameConstants.FlameThrowerIcon)), true);


            m_Map.m_bShowHUD = true;

            m_nMaxWaves = 8;
            m_nCurrentWave = 0;
            m_nEnemiesPerWave = 50;
            m_nEnemiesAlive = 2;
            m_nEnemiesThisRound = m_nEnemiesAlive;
            m_nMaxSpawnPointsThisRound = 5;

            // The loop places exactly m_nEnemiesAlive spiders, keeping the counter and the map in
            // step.
            for (int i = 0; i < m_nEnemiesAlive; i++) {
                m_Map.AddObject(new MiniSpider(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            }

            m_Map.m_bShowHUD = true;

            utils = new Chapter2Utils();

            base.Initialize();
        }

        public override void Update(GameTime gameTime) {
            UpdateLevelRunningTime(gameTime);


            if (m_nCurrentWave <= m_nMaxWaves) {
                // With a threshold of EnemyCountOf(0.6), a new wave starts earlier than in levels
                // using 0.5 or 0.3. The final wave waits for the count to reach zero, and the
                // level completes on the Update after the counter passes eight.
                if (m_nEnemiesAlive <= EnemyCountOf(0.6f)) {
                    if (m_nCurrentWave == m_nMaxWaves && m_nEnemiesAlive != 0)
                        return;

                    m_nCurrentWave++;

                    if (m_nCurrentWave > m_nMaxWaves)
                        return;

                    // Both flags are set, with .8f as the last argument.
                    utils.SpawnEnemies(this, true, true, .8f);
                }
            }
            else {
                //This level is done.
                IsComplete = true;
            }

        }

        public override void Destroy() {
        }


        public override void HandleEntityEvent(GameConstants.ENTITY_EVENT eEvent, GameObject gObj) {
            switch (eEvent) {
                case GameConstants.ENTITY_EVENT.KILLED_ENTITY:
                    // Only MiniSpider and MegaSpider kills, matched by exact type, lower the
                    // living count.
                    if (gObj.GetType() == typeof(Telbemex.GameObjects.MiniSpider) ||
                        gObj.GetType() == typeof(Telbemex.GameObjects.MegaSpider)) {
                        m_nEnemiesAlive--;
                    }

                    if (gObj.m_bCanDropPowerup) {
                        m_Map.SpawnRandomPowerup(this, gObj);
                    }


                    break;

            }
        }
    }
}
