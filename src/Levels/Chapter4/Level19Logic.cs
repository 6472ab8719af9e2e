/*
 * Level logic that runs eight waves of mixed enemies on the Level16 map art. It seeds skeletons
 * and a worm around the player, then starts a new wave through the Chapter1 and Chapter3 spawn
 * helpers whenever the living count falls low enough. After the last wave is cleared, it marks the
 * level complete. Kills of the listed enemy types lower the living count, and any kill of an
 * object allowed to drop a powerup may spawn one.
 */
namespace Telbemex.Levels.Chapter4
{
    class Level19Logic : GameLevelLogic
    {
        Chapter1.Chapter1Utils m_chp1Utils;
        Chapter3.Chapter3Utils m_chp3Utils;

        public Level19Logic(GameObjects.GameMap gameMap) : base(gameMap)
        {

        }

        public override void Initialize()
        {
            m_Map.SetMapSprites(GameConstants.Level16Background, GameConstants.Level16Foreground);

            m_Map.AddObject(new GameObjects.Chapter3Enemies.Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new GameObjects.Chapter3Enemies.Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new GameObjects.Chapter3Enemies.Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new GameObjects.Chapter3Enemies.Skeleton(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new GameObjects.Chapter4Enemies.Worm(m_Map.GenerateSpawnAroundPlayer(), m_Map));

            m_Map.m_bShowHUD = true;

            m_nMaxWaves = 8;
            m_nCurrentWave = 0;

            m_nEnemiesPerWave = 25;

            // The living and per-round counts start at 4 for the opening group.
            m_nEnemiesAlive = 4;
            m_nEnemiesThisRound = 4;

            m_chp1Utils = new Chapter1.Chapter1Utils();
            m_chp3Utils = new Chapter3.Chapter3Utils();

            base.Initialize();
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            //Check for victory condition
            //Track time
            UpdateLevelRunningTime(gameTime);

            // Whenever the living count is at or below EnemyCountOf(0.30f), the wave number rises
            // and both helpers spawn more enemies. On wave 8 the level waits for every counted
            // enemy to die; the wave number then goes to 9 and this frame returns, and the next
            // frame takes the else branch and sets IsComplete.
            if (m_nCurrentWave <= m_nMaxWaves)
            {
                //If enough enemies are dead
                if (m_nEnemiesAlive <= EnemyCountOf(0.30f))
                {
                    if (m_nCurrentWave == m_nMaxWaves && m_nEnemiesAlive != 0)
                    {
                        return;
                    }

                    ++m_nCurrentWave;

                    if (m_nCurrentWave > m_nMaxWaves)
                    {
                        return;
                    }

                    m_chp1Utils.SpawnEnemies(this, true, false, 1.0f);
                    m_chp3Utils.SpawnEnemies(this, 200, true, 3, true, 3.00f, true);
                }
            }
            else
            {
                //Done
                IsComplete = true;
            }
        }

        public override void Destroy()
        {
        }

        public override void HandleEntityEvent(GameConstants.ENTITY_EVENT eEvent, GameObjects.GameObject gObj)
        {
            switch (eEvent)
            {
                case GameConstants.ENTITY_EVENT.KILLED_ENTITY:
                    // These are exact type comparisons: only these six types lower
                    // m_nEnemiesAlive, while subclasses and other enemies don't.
                    if (gObj.GetType() == typeof(GameObjects.Chapter3Enemies.Skeleton) ||
                        gObj.GetType() == typeof(GameObjects.Chapter3Enemies.BigSkeleton) ||
                        gObj.GetType() == typeof(GameObjects.Johnny5) ||
                        gObj.GetType() == typeof(GameObjects.Johnny6) ||
                        gObj.GetType() == typeof(GameObjects.Chapter4Enemies.Worm) ||
                        gObj.GetType() == typeof(GameObjects.Chapter3Enemies.TheBat))
                    {
                        --m_nEnemiesAlive;
                    }

                    //Check if we drop a powerup
                    if (gObj.m_bCanDropPowerup == true)
                    {
                        m_Map.SpawnRandomPowerup(this, gObj);
                    }
                    break;
            }
        }
    }
}
