/*
 * Runs a ten-wave skeleton level. Initialize sets the map art, places four Skeletons and sets the
 * counters; no weapon is granted here. Update uses Chapter3Utils to spawn a wave whenever the
 * living count falls to EnemyCountOf(0.3), and completes the level after the tenth wave is
 * cleared. HandleEntityEvent counts Skeleton and BigSkeleton kills and may drop powerups.
 */
using Telbemex.GameObjects;
using Microsoft.Xna.Framework;

namespace Telbemex.Levels.Chapter3 {
    class Level12Logic : GameLevelLogic {
        Chapter3Utils utils;

        public Level12Logic(GameMap gameMap)
            : base(gameMap) {
        }

        public override void Initialize() {

            m_Map.SetMapSprites(GameConstants.Level11Background, GameConstants.Level11Foreground);

            m_Map.AddObject(new Telbemex.GameObjects.Chapter3Enemies.Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Telbemex.GameObjects.Chapter3Enemies.Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Telbemex.GameObjects.Chapter3Enemies.Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Telbemex.GameObjects.Chapter3Enemies.Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));


            m_Map.m_bShowHUD = true;

            m_nMaxWaves = 10;
            m_nCurrentWave = 0;
            m_nEnemiesPerWave = 25;
            // Matches the four Skeletons added above.
            m_nEnemiesAlive = 4;
            m_nEnemiesThisRound = 4;

            utils = new Chapter3Utils();
            base.Initialize();
        }

        public override void Update(GameTime gameTime) {
            UpdateLevelRunningTime(gameTime);

            if (m_nCurrentWave <= m_nMaxWaves) {
                // The low 0.3 threshold means most of a wave must die before the next spawns. On
                // wave 10 the counter waits for zero, then reaches 11 with no spawn, and the
                // following Update marks the level complete.
                if (m_nEnemiesAlive <= EnemyCountOf(0.3f)) {
                    if (m_nCurrentWave == m_nMaxWaves && m_nEnemiesAlive != 0)
                        return;

                    m_nCurrentWave++;

                    if (m_nCurrentWave > m_nMaxWaves)
                        return;

                    // Spawns through Chapter3Utils with 125, 3 and 4 among its arguments, for each
                    // of waves 1 to 10.
                    utils.SpawnEnemies(this, 125, true, 3, true, 4, false);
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
                    // Exact type match on both skeleton classes; every other kill still gets the
                    // drop roll below.
                    if (gObj.GetType() == typeof(Telbemex.GameObjects.Chapter3Enemies.Skeleton) ||
                        gObj.GetType() == typeof(Telbemex.GameObjects.Chapter3Enemies.BigSkeleton)) {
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
