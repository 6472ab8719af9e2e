/*
 * Runs a wave-based skeleton level on the Level11 map art. Four skeletons spawn around the player
 * at start, and Update spawns a new wave whenever the alive count falls to EnemyCountOf(0.3f).
 * Kills reported through HandleEntityEvent lower that count. The level completes only after twelve
 * waves have spawned and the alive count has reached zero.
 */
using Telbemex.GameObjects;
using Microsoft.Xna.Framework;
using Telbemex.GameObjects.Chapter3Enemies;

namespace Telbemex.Levels.Chapter3
{
    class Level14Logic : GameLevelLogic
    {
        /// <summary>
        /// Created in Initialize before base.Initialize; Update spawns waves through it.
        /// </summary>
        private Chapter3Utils utils;

        public Level14Logic(GameMap gameMap)
            :
            base(gameMap)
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
            m_nMaxWaves = 12;
            m_nCurrentWave = 0;
            m_nEnemiesPerWave = 30;
            // Matches the four skeletons added above.
            m_nEnemiesAlive = 4;
            m_nEnemiesThisRound = 4;

            utils = new Chapter3Utils();
            base.Initialize();
        }


        public override void Update(GameTime gameTime)
        {
            UpdateLevelRunningTime(gameTime);

            if (m_nCurrentWave <= m_nMaxWaves)
            {
                //spawning and puting enemies to be at least 30% alive count before spawning more skeleton waves
                if (m_nEnemiesAlive <= EnemyCountOf(0.3f))
                {
                    // On wave 12 the threshold alone is not enough: Update keeps returning here
                    // until every tracked enemy is dead.
                    if (m_nCurrentWave == m_nMaxWaves && m_nEnemiesAlive != 0)
                    {
                        return;
                    }

                    m_nCurrentWave++;

                    // Reached on the frame after the last wave is cleared: the wave number becomes
                    // 13 and nothing spawns, and the next Update sees 13 > 12 and sets IsComplete.
                    if (m_nCurrentWave > m_nMaxWaves)
                        return;

                    utils.SpawnEnemies(this, 105,
                    true, 4, true, 2f, true);
                }
            }
            
            else
            {
                this.IsComplete = true;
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
                    // Compares exact runtime types, so subclasses are not counted; only these
                    // three types lower the alive count.
                    if (gObj.GetType() == typeof(Skeleton) ||
                        gObj.GetType() == typeof(BigSkeleton) ||
                        gObj.GetType() == typeof(TheBat))
                    {
                        m_nEnemiesAlive--;
                    }

                    // Checked for any killed object, whether or not it is one of the three counted
                    // types.
                    if (gObj.m_bCanDropPowerup)
                    {
                        m_Map.SpawnRandomPowerup(this, gObj);
                    }
                    break;

                default:
                    break;
            }
        }
    }
}
