/*
 * Runs a wave-based level with spider enemies: two MiniSpiders at the start, then up to eight
 * waves spawned through Chapter2Utils whenever the live count falls to the EnemyCountOf(0.7f)
 * threshold. Kills of MiniSpider or MegaSpider lower the count, and the level completes one update
 * after the final wave is cleared.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Telbemex.Rendering;
using Telbemex.GameObjects;
using Telbemex.GameObjects.Items;
using Telbemex.Event;

namespace Telbemex.Levels.Chapter2
{
    class Level9Logic : GameLevelLogic, IGameEventListener
    {
        private Chapter2Utils utils;
        public Level9Logic(GameMap gameMap)
            : base(gameMap)
        {

        }

        public override void Initialize()
        {
            m_Map.SetMapSprites(GameConstants.Level6Background, GameConstants.Level6Foreground);

            m_Map.m_bShowHUD = true;

            m_nMaxWaves = 8;
            m_nCurrentWave = 0;
            m_nEnemiesPerWave = 50;
            m_nEnemiesAlive = 2;
            // The round count copies the live count, and the loop below spawns exactly that many
            // spiders, so changing m_nEnemiesAlive changes all three together.
            m_nEnemiesThisRound = m_nEnemiesAlive;
            m_nMaxSpawnPointsThisRound = 6;

            for (int idx = 0; idx < m_nEnemiesAlive; idx++)
            {
                m_Map.AddObject(new MiniSpider(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            }

            m_Map.m_bShowHUD = true;

            utils = new Chapter2Utils();
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            UpdateLevelRunningTime(gameTime);
            if (m_nCurrentWave <= m_nMaxWaves)
            {
                if (m_nEnemiesAlive <= EnemyCountOf(0.7f))
                {
                    if (m_nCurrentWave == m_nMaxWaves && m_nEnemiesAlive != 0)
                        return;

                    m_nCurrentWave++;

                    if (m_nCurrentWave > m_nMaxWaves)
                        return;

                    // Same flow as the Chapter 1 level, but with 0.8 in place of 2 as the spawn
                    // argument.
                    utils.SpawnEnemies(this, true, true, 0.8f);
                }
            }
            else
            {
                // Reached only once the wave counter has passed m_nMaxWaves, which happens after
                // the last wave's enemies are all dead.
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
                    // Only exact MiniSpider and MegaSpider types lower the live count.
                    if(gObj.GetType() == typeof(MiniSpider) || gObj.GetType() == typeof(MegaSpider))
                        m_nEnemiesAlive--;
                    if (gObj.m_bCanDropPowerup == true)
                        m_Map.SpawnRandomPowerup(this, gObj);
                    break;
            }
        }
    }
}
