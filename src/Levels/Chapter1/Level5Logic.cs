/*
 * Boss level: Initialize places a RobotBoss near the player and starts an enemy counter at 1, for
 * the boss. Update adds elapsed time to a spawn timer and, while the count is positive and the
 * boss is not dead, has Chapter1Utils spawn enemies each time the timer passes 3 seconds. Once
 * either check fails, the level asks to complete every frame. HandleEntityEvent lowers the count
 * on kills of the listed robot types and may drop a powerup.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Telbemex.Core;
using Telbemex.GameObjects;
using Telbemex.Event;
namespace Telbemex.Levels.Chapter1
{
    class Level5Logic : GameLevelLogic, IGameEventListener
    {
        private float fSpawnTimer;
        private float fMaxSpawnTimer;
        private RobotBoss boss;
        private Chapter1Utils chap1Utils;
        public Level5Logic(GameMap gameMap)
            : base(gameMap)
        {
        }
        public override void Initialize()
        {
            m_Map.SetMapSprites(GameConstants.Level1Background, GameConstants.Level1Foreground);
            boss = new RobotBoss(m_Map.GenerateSpawnAroundPlayer(), m_Map, this);
            m_Map.AddObject(boss);
            m_Map.m_bShowHUD = true;
            m_nMaxWaves = 1;
            m_nCurrentWave = 0;
            m_nEnemiesPerWave = 8;
            // This counts only the boss, since it is the only enemy placed here.
            m_nEnemiesAlive = 1;
            fSpawnTimer = 0f;
            fMaxSpawnTimer = 3f;
            m_Map.m_bShowHUD = true;
            chap1Utils = new Chapter1Utils();
            base.Initialize();

        }
        public override void Update(GameTime gameTime)
        {
            UpdateLevelRunningTime(gameTime);
            // The level ends when the count reaches zero or the boss's m_bDead flag is set,
            // whichever comes first.
            if (m_nEnemiesAlive > 0 && !boss.m_bDead)
            {
                // On the frame that spawns, the timer is reset to 0 without adding that frame's
                // time, so spawns come slightly more than 3 seconds apart.
                if (fSpawnTimer > fMaxSpawnTimer) //logic to spawn enemies at an interval
                {
                    chap1Utils.SpawnEnemies(this, true, true, 2f);
                    fSpawnTimer = 0f;
                }
                else
                {
                    fSpawnTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
            }
            else
            {
                // Setting IsComplete calls CompleteCheck, which lowers m_nTransitionTime from 240
                // by one each time. The flag only becomes true on the 241st frame spent in this
                // branch.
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
                        // Exact type checks, so only these three types lower the count, and
                        // subclasses of them do not.
                        if ((gObj.GetType() == typeof(Johnny5)) || (gObj.GetType() == typeof(Johnny6))
                            || (gObj.GetType() == typeof(RobotBoss)))
                        {
                            m_nEnemiesAlive--;
                        }
                        // A powerup may drop from any killed object that allows it, whatever its
                        // type.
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
