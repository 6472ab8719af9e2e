/*
 * Runs a final level in which an endless stream of mixed enemies attacks while a BigBadClown boss
 * is alive. The level completes as soon as the clown is dead. Initialize places four skeletons and
 * the clown and seeds the wave counters, and Update spawns larger waves whenever the alive count
 * falls to the threshold. HandleEntityEvent lowers that count for the three regular enemy types
 * and can drop powerups for any kill.
 */
using System.Linq;
using Telbemex.GameObjects;
using Telbemex.GameObjects.Chapter4Enemies;
using Telbemex.GameObjects.Chapter3Enemies;
using Microsoft.Xna.Framework;

namespace Telbemex.Levels.Chapter4
{
    class Level20Logic : GameLevelLogic
    {
        BigBadClown theClown;

        public Level20Logic(GameMap gameMap)
            : base(gameMap)
        { }

        public override void Initialize()
        {
            m_Map.SetMapSprites(GameConstants.Level16Background, GameConstants.Level16Foreground);

            m_Map.AddObject(new Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));

            theClown = new BigBadClown(new Vector2(200, 240), m_Map);
            m_Map.AddObject(theClown);

            m_Map.m_bShowHUD = true;

            // Update checks for the clown's death to finish the level, not for this wave cap.
            m_nMaxWaves = 5000;
            m_nCurrentWave = 0;
            m_nEnemiesPerWave = 25;
            // This matches the four skeletons placed above.
            m_nEnemiesAlive = 4;
            m_nEnemiesThisRound = 4;

            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            UpdateLevelRunningTime(gameTime);

            // This is checked every frame, so the level completes on the first update after the
            // clown is marked dead, whatever enemies remain.
            if (!theClown.m_bDead)
            {
                if (m_nEnemiesAlive <= EnemyCountOf(0.3f))
                {
                    if ((m_nCurrentWave == m_nMaxWaves) && (m_nEnemiesAlive != 0))
                        return;

                    m_nCurrentWave++;
                    if (m_nCurrentWave > m_nMaxWaves)
                        return;

                    // Each wave is larger than the last: wave 1 adds 27 enemies and wave 10 adds
                    // 45. The new count is added on top of any enemies still alive.
                    m_nEnemiesThisRound = m_nEnemiesPerWave + (m_nCurrentWave * 2);
                    m_nEnemiesAlive += m_nEnemiesThisRound;

                    for (int i = 0; i < m_nEnemiesThisRound; i++)
                    {
                        GameObject enemy = null;
                        // Next(3) returns 0 to 2, so exactly one branch always assigns enemy.
                        int nWhich = m_randomGen.Next(3);

                        if (nWhich == 0)
                            enemy = new Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map);
                        if (nWhich == 1)
                            enemy = new Johnny5(m_Map.GenerateSpawnAroundPlayer(), m_Map);
                        if (nWhich == 2)
                            enemy = new MiniSpider(m_Map.GenerateSpawnAroundPlayer(), m_Map);
                        m_Map.AddObject(enemy);
                    }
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

        // callback from game map on any event
        public override void HandleEntityEvent(GameConstants.ENTITY_EVENT eEvent, GameObject gObj)
        {
            switch (eEvent)
            {
                case GameConstants.ENTITY_EVENT.KILLED_ENTITY:
                    {
                        // The clown is not in this list, so its death never changes
                        // m_nEnemiesAlive. Any kill whose object has m_bCanDropPowerup set may
                        // still spawn loot, the clown included if it is flagged.
                        if (gObj.GetType() == typeof(Skeleton) ||
                            gObj.GetType() == typeof(Johnny5) ||
                            gObj.GetType() == typeof(MiniSpider))
                        {
                            m_nEnemiesAlive--;
                        }
                        // Drop some loot
                        if (gObj.m_bCanDropPowerup)
                            m_Map.SpawnRandomPowerup(this, gObj);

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
