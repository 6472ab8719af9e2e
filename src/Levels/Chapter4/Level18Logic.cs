/*
 * Wave level: Initialize places four Skeletons and a Worm near the player and sets 8 waves, with 5
 * enemies alive and 5 this round. Update has Chapter3Utils spawn the next wave whenever the alive
 * count falls to the EnemyCountOf threshold. After the last wave it waits for every enemy to die,
 * then asks to complete every frame. HandleEntityEvent lowers the alive count for the listed enemy
 * types and may drop a powerup.
 */
using Telbemex.GameObjects.Chapter3Enemies;
using Telbemex.GameObjects.Chapter4Enemies;
using Telbemex.Levels.Chapter3;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Telbemex.Core;
using Telbemex.GameObjects;
namespace Telbemex.Levels.Chapter4
{
    class Level18Logic : GameLevelLogic
    {
        private Chapter3Utils utils;
        public Level18Logic(GameMap gameMap)
            : base(gameMap)
        {
        }
        public override void Initialize()
        {
            m_Map.SetMapSprites(GameConstants.Level16Background, GameConstants.Level16Foreground);
            m_Map.AddObject(new Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Worm(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.m_bShowHUD = true;
            m_nMaxWaves = 8;
            m_nCurrentWave = 0;
            m_nEnemiesPerWave = 25;
            // These match the five objects added above, so the first threshold check uses a round
            // of five.
            m_nEnemiesAlive = 5;
            m_nEnemiesThisRound = 5;
            utils = new Chapter3Utils();
            base.Initialize();
        }
        public override void Update(GameTime gameTime)
        {

            UpdateLevelRunningTime(gameTime);
            // Waves are numbered up to m_nMaxWaves. Once m_nCurrentWave passes 8, the level moves
            // to the else branch.
            if (m_nCurrentWave <= m_nMaxWaves)
            {
                // EnemyCountOf returns (int)(m_nEnemiesThisRound * .3f). With 5 enemies this round
                // that is (int)1.5 = 1, so the next wave comes when at most one enemy is left.
                if (m_nEnemiesAlive <= EnemyCountOf(.3f))
                {

                    // During wave 8, reaching the threshold is not enough; every enemy must be
                    // dead first.
                    if ((m_nCurrentWave == m_nMaxWaves) && m_nEnemiesAlive != 0)
                    {
                        return; //wait until they are all dead then switch
                    }
                    m_nCurrentWave++;
                    // This is the step after wave 8 is cleared: the wave counter becomes 9 and
                    // nothing spawns. From the next Update on, the else branch runs.
                    if (m_nCurrentWave > m_nMaxWaves)
                    {
                        return;
                    }
                    utils.SpawnEnemies(this, 125, true, 5, true, 1.5f, true);
                }
            }
            else
            {
                // Each call runs CompleteCheck, which lowers m_nTransitionTime from 240 by one.
                // The level reports complete after 241 frames in this branch.
                IsComplete = true;

            }
        }
        public override void Destroy()
        {
        }

        #region GameTimelineEntities
        public override void HandleEntityEvent(GameConstants.ENTITY_EVENT eEvent, GameObject gObj)
        {
            switch (eEvent)
            {
                case GameConstants.ENTITY_EVENT.KILLED_ENTITY:
                    {
                        // Exact type comparison: only these four enemy types lower the alive
                        // count, and any other killed object leaves it unchanged.
                        if ((gObj.GetType() == typeof(Skeleton)) || gObj.GetType() == typeof(BigSkeleton) || (gObj.GetType() == typeof(TheBat))
                            || gObj.GetType() == typeof(Worm))
                        {
                            m_nEnemiesAlive--;
                        }
                        // A powerup may drop from any killed object with m_bCanDropPowerup set,
                        // counted or not.
                        if (gObj.m_bCanDropPowerup)
                        {
                            m_Map.SpawnRandomPowerup(this, gObj);
                        }
                        break;
                    }
            }
        }
        #endregion
    }
}
