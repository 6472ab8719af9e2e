/*
 * Runs a wave-based level on the first level's art. Four Johnny5 enemies start around the player.
 * Up to eight more waves are then spawned through Chapter1Utils whenever the living count falls to
 * the EnemyCountOf(0.7f) threshold. The level completes one update after the final wave is
 * cleared. Kill events lower the living count for Johnny5 and Johnny6 and may drop a powerup.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Telbemex.Core;
using Telbemex.Event;
using Telbemex.GameObjects;

namespace Telbemex.Levels.Chapter1
{
    class Level4Logic : GameLevelLogic, IGameEventListener
    {
        Chapter1Utils chap1Utils;
        #region constructor
        public Level4Logic(GameMap gameMap)
            : base(gameMap)
        {
        }
        #endregion
        #region overrides
        public override void Initialize()
        {
            m_Map.SetMapSprites(GameConstants.Level1Background,
                                GameConstants.Level1Foreground);

            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(),
                                        m_Map)); 
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(),
                                        m_Map));
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(),
                                        m_Map));
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(),
                                        m_Map));
            m_Map.m_bShowHUD = true;
            // Wave 0 is the four enemies added above, so m_nEnemiesAlive and m_nEnemiesThisRound
            // start at 4.
            m_nMaxWaves = 8;
            m_nCurrentWave = 0;
            m_nEnemiesPerWave = 16;
            m_nEnemiesAlive = 4;
            m_nEnemiesThisRound = 4;
            m_Map.m_bShowHUD = true;
            chap1Utils = new Chapter1Utils();
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            UpdateLevelRunningTime(gameTime);
            // if the max number of waves havent occured
            if (m_nCurrentWave <= m_nMaxWaves)
            {
                // alive number is less than 70> of total
                if (m_nEnemiesAlive <= EnemyCountOf(0.7f))
                {
                    // if all waves completed but some are still alive, wait for them
                    if (m_nCurrentWave == m_nMaxWaves &&
                        m_nEnemiesAlive != 0)
                    {
                        return;
                    }
                    // otherwise start a new wave
                    m_nCurrentWave++;
                    // This guard is needed because the final increment takes the counter past
                    // m_nMaxWaves.
                    if (m_nCurrentWave <= m_nMaxWaves)
                    {
                        // increment and spawn the enemies
                        chap1Utils.SpawnEnemies(this, true, true, 1.5f);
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

        public override void HandleEntityEvent(GameConstants.ENTITY_EVENT eEvent, GameObject gObj)
        {
            // switch on event types
            switch (eEvent)
            {
                case GameConstants.ENTITY_EVENT.KILLED_ENTITY:
                    // Exact type match, so subclasses of Johnny5 or Johnny6 would not lower the
                    // count.
                    if ((gObj.GetType() == typeof(Johnny5)) ||
                        (gObj.GetType() == typeof(Johnny6)))
                    {
                        m_nEnemiesAlive--;
                    }

                    // Powerups depend only on the flag, so a kill of any type can drop one.
                    if (gObj.m_bCanDropPowerup == true)
                    {
                        m_Map.SpawnRandomPowerup(this, gObj);
                    }
                    break;
            }
        }
        #endregion
    }
}
