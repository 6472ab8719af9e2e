/*
 * Runs a wave-based level. Initialize sets the map art, places four MegaSpiders and a Worm around
 * the player, and sets the wave counters. Update spawns the next wave whenever the living count
 * drops to the EnemyCountOf(0.30f) threshold, and HandleEntityEvent lowers that count on kills.
 * The level completes after the eighth spawned wave has been fully cleared.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Telbemex.GameObjects;
using Telbemex.Event;
using Telbemex.Rendering;
using Telbemex.Levels.Chapter2;
using Telbemex.UIElements.HUD;

namespace Telbemex.Levels.Chapter4
{
    class Level17Logic : GameLevelLogic
    {
        Chapter2Utils utils;

        public Level17Logic(GameMap gameMap) : base(gameMap) { }

        #region Methods
        public override void Initialize()
        {
            m_Map.SetMapSprites(GameConstants.Level16Background, GameConstants.Level16Foreground);

            m_Map.AddObject(new MegaSpider(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new MegaSpider(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new MegaSpider(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new MegaSpider(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Telbemex.GameObjects.Chapter4Enemies.Worm(m_Map.GenerateSpawnAroundPlayer(), m_Map));


            m_Map.m_bShowHUD = true;

            m_nMaxWaves = 8;
            m_nCurrentWave = 0;
            m_nEnemiesPerWave = 25;


            // Must match the five enemies added above, since each of their deaths decrements it.
            m_nEnemiesAlive = 5;
            m_nEnemiesThisRound = 5;
            m_nMaxSpawnPointsThisRound = 6;
            utils = new Chapter2Utils();

            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            UpdateLevelRunningTime(gameTime);

            if (m_nCurrentWave <= m_nMaxWaves )
            {
                if (m_nEnemiesAlive <= EnemyCountOf(0.30f))
                {
                    // On the last wave the level waits for every enemy to die instead of spawning
                    // again.
                    if ((m_nCurrentWave == m_nMaxWaves) && (m_nEnemiesAlive != 0))
                    {
                    }
                    else
                    {
                        m_nCurrentWave++;
                        // Clearing wave 8 raises the counter to 9 without spawning; the next
                        // Update then takes the else branch and marks the level complete.
                        if( m_nCurrentWave <= m_nMaxWaves )
                            utils.SpawnEnemies(this, true, true, 1.5f);
                    }
                }
            }
            else
            {
                IsComplete = true;
            }
        }

        public override void  Destroy()
        {
       
        }

        #endregion
        public override void HandleEntityEvent(GameConstants.ENTITY_EVENT eEvent, GameObject gObj)
        {
            switch (eEvent)
            {
                case GameConstants.ENTITY_EVENT.KILLED_ENTITY :
                    // Exact type comparison, so only these three classes, not subclasses, lower
                    // the count; other kills can still drop a powerup below.
                    if ((gObj.GetType() == typeof(MiniSpider)) || (gObj.GetType() == typeof(MegaSpider)) ||
                        (gObj.GetType() == typeof(Telbemex.GameObjects.Chapter4Enemies.Worm)) )
                        m_nEnemiesAlive--;

                    if( gObj.m_bCanDropPowerup == true )
                        m_Map.SpawnRandomPowerup(this, gObj);
                    break;
            }
        }
    }
}
