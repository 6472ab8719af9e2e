/*
 * Runs a wave-based level: it starts with four Johnny5 enemies, gives the hero five land mines,
 * and spawns another wave through Chapter1Utils whenever the live count falls to the threshold
 * EnemyCountOf(0.7f) returns. Kills of Johnny5 or Johnny6 lower the live count, and the level
 * completes only after the last wave is cleared.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Telbemex.Rendering;
using Telbemex.GameObjects;
using Telbemex.GameObjects.Items;
using Telbemex.Event;

namespace Telbemex.Levels.Chapter1
{
    class Level3Logic : GameLevelLogic, IGameEventListener
    {
        private Chapter1Utils chap1Utils;

        public Level3Logic(GameMap gameMap)
            : base(gameMap)
        {

        }

        public override void Initialize()
        {
            //MAP INITIALIZE
            m_Map.SetMapSprites(GameConstants.Level1Background, GameConstants.Level1Foreground);

            // Four enemies are placed here, and m_nEnemiesAlive and m_nEnemiesThisRound below are
            // set to 4 to match. Adding or removing a line here means changing those counts as
            // well.
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(), m_Map));

            m_Map.m_bShowHUD = true;

            m_Map.m_mHero.AddItem(new GameItem(GameConstants.ITEM_TYPES.LandMines,
                GameConstants.LandMineIcon, 5), true);

            m_nMaxWaves = 8;
            m_nCurrentWave = 0;
            m_nEnemiesPerWave = 13;
            m_nEnemiesAlive = 4;
            m_nEnemiesThisRound = 4;

            m_Map.m_bShowHUD = true;

            // The controls reminder is shown only when the save says more than one chapter has
            // been completed.
            if (Program.theGame.highScores.highScoreData.LastChapterCompleted > 1)
            {
                m_Map.m_HUD.AddMessage(new UIElements.HUD.ScreenMessage("You just received a new item!\nRemember 'Y' to view controls!", 3f, Color.Blue));
            }
            chap1Utils = new Chapter1Utils();
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            UpdateLevelRunningTime(gameTime);
            if (m_nCurrentWave <= m_nMaxWaves)
            {
                if (m_nEnemiesAlive <= EnemyCountOf(0.7f))
                {
                    // On the final wave, no further spawn happens until every enemy is dead.
                    if (m_nCurrentWave == m_nMaxWaves && m_nEnemiesAlive != 0)
                        return;

                    // After the last wave is cleared the counter moves to 9 and returns, and
                    // IsComplete is set on the following update. For example, at wave 8 with 0
                    // alive, this update makes it 9, and the next one takes the else branch.
                    m_nCurrentWave++;

                    if (m_nCurrentWave > m_nMaxWaves)
                        return;

                    chap1Utils.SpawnEnemies(this, true, true, 2f);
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
                    // Only exact Johnny5 and Johnny6 types lower the count, so other killed
                    // objects never change the wave logic.
                    if (gObj.GetType() == typeof(Johnny5) || gObj.GetType() == typeof(Johnny6))
                        m_nEnemiesAlive--;
                    // Any killed object whose flag allows it may drop a powerup, whether or not it
                    // counted toward the live count.
                    if (gObj.m_bCanDropPowerup == true)
                        m_Map.SpawnRandomPowerup(this, gObj);
                    break;
            }
        }
    }
}
