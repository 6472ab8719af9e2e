using Telbemex.GameObjects;
using Telbemex.GameObjects.Chapter3Enemies;
using Microsoft.Xna.Framework;

namespace Telbemex.Levels.Chapter3
{
    /// <summary>
    /// Basement wave level of skeletons and big skeletons; it also hands the hero the bots item at
    /// the start. The level completes once the last wave is cleared.
    /// </summary>
    class Level13Logic : GameLevelLogic
    {
        private Chapter3Utils utils;

        public Level13Logic(GameMap gameMap)
            : base(gameMap)
        {
        }

        public override void Initialize()
        {
            m_Map.SetMapSprites(GameConstants.Level11Background, GameConstants.Level11Foreground);

            // Four skeletons are placed at start, matching m_nEnemiesAlive and m_nEnemiesThisRound
            // below.
            m_Map.AddObject(new Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));

            m_Map.m_bShowHUD = true;

            // The hero gets the bots!!
            m_Map.m_mHero.AddItem(new GameItem(GameConstants.ITEM_TYPES.Bots,
                GameConstants.BotsIcon, 5), true);

            m_nMaxWaves = 11;
            m_nCurrentWave = 0;
            m_nEnemiesPerWave = 28;
            m_nEnemiesAlive = 4;
            m_nEnemiesThisRound = 4;

            // Produce a message about the new item
            if (Program.theGame.highScores.highScoreData.LastChapterCompleted > 3)
            {
                m_Map.m_HUD.AddMessage(new UIElements.HUD.ScreenMessage("You just received a new item!\nRemember 'Y' to view controls!", 4.0f, Color.Blue));
            }

            utils = new Chapter3Utils();
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            UpdateLevelRunningTime(gameTime);

            if (m_nCurrentWave <= m_nMaxWaves)
            {
                // The next wave spawns once the alive count falls to the EnemyCountOf(0.3f)
                // threshold.
                if (m_nEnemiesAlive <= EnemyCountOf(0.3f))
                {
                    // On the last wave, wait until every enemy is dead before moving past it.
                    if (m_nCurrentWave == m_nMaxWaves && m_nEnemiesAlive != 0)
                    {
                        return;
                    }

                    m_nCurrentWave++;

                    // Going past the last wave spawns nothing; the next Update sets IsComplete.
                    if (m_nCurrentWave > m_nMaxWaves)
                    {
                        return;
                    }

                    utils.SpawnEnemies(this, 115, true, 3, true, 3f, false);
                }
            }
            else
            {
                //This level is done.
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
                    // Only Skeleton and BigSkeleton count toward the wave tally; any kill that
                    // can drop a powerup may still spawn one.
                    if (gObj.GetType() == typeof(Skeleton) ||
                        gObj.GetType() == typeof(BigSkeleton))
                    {
                        m_nEnemiesAlive--;
                    }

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
