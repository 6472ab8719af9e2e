/*
 * Runs a boss level in which a Death boss spawns near the player. While the boss lives, a new
 * Chapter3Utils wave spawns whenever the alive count drops to the EnemyCountOf(0.5f) threshold,
 * and the per-wave size grows by 5 up to 50. HandleEntityEvent keeps m_nEnemiesAlive in step with
 * kills, which is what lets Update start the next wave. The level is complete as soon as the boss
 * is dead.
 */
using Telbemex.GameObjects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;

using Telbemex.Core;
using Telbemex.GameObjects.Powerups;
using Telbemex.GameObjects.Chapter3Enemies;

namespace Telbemex.Levels.Chapter3
{
    class Level15Logic : GameLevelLogic
    {
        Telbemex.GameObjects.Chapter3Enemies.Death m_boss;
        Chapter3Utils utils;
        public Level15Logic(GameMap gameMap)
            : base(gameMap)
        {
        }

        public override void Initialize()
        {
            m_Map.SetMapSprites(GameConstants.Level11Background, GameConstants.Level11Foreground);

            m_boss = new Telbemex.GameObjects.Chapter3Enemies.Death(m_Map.GenerateSpawnAroundPlayer(), m_Map);
            m_Map.AddObject(m_boss);

            m_Map.m_bShowHUD = true;

            // Cap of 1000 waves; once it is passed, Update stops spawning but still checks for the
            // boss's death.
            m_nMaxWaves = 1000;
            m_nCurrentWave = 0;
            m_nEnemiesPerWave = 20;
            m_nEnemiesAlive = 0;
            m_nEnemiesThisRound = 0;
            utils = new Chapter3Utils();
            
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            UpdateLevelRunningTime(gameTime);
            if (!m_boss.m_bDead)
            {
                if (m_nEnemiesAlive <= EnemyCountOf(0.5f))
                {
                    // At the last wave, no new wave starts while enemies remain; once the count
                    // reaches the threshold, the increment takes the wave past the cap and the
                    // check below returns.
                    if (m_nCurrentWave == m_nMaxWaves && m_nEnemiesAlive != 0)
                    {
                        return;
                    }
                    m_nCurrentWave++;
                    m_nEnemiesPerWave += 5;
                    if (m_nEnemiesPerWave > 50)
                    {
                        m_nEnemiesPerWave = 50;
                    }
                    if (m_nCurrentWave > m_nMaxWaves)
                    {
                        return;
                    }
                    utils.SpawnEnemies(this, 105, true, 1, true, 2f, true);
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
            switch (eEvent)
            {
                case GameConstants.ENTITY_EVENT.KILLED_ENTITY:
                    // Exact type checks, so only these three types are counted, not their
                    // subclasses.
                    if (gObj.GetType() == typeof(Skeleton) || gObj.GetType() == typeof(BigSkeleton) || gObj.GetType() == typeof(TheBat))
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
