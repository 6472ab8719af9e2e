using System.Linq;
using Telbemex.GameObjects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Telbemex.Levels.Chapter2
{
    /// <summary>
    /// Chapter 2 level with spiders; a new wave spawns while at most 90% of the enemy count remains
    /// alive.
    /// </summary>
    class Level7Logic : GameLevelLogic, Event.IGameEventListener
    {
        Chapter2Utils utils;

        public Level7Logic(GameMap gameMap)
            : base(gameMap)
        { }

        // Called when the game level is initialized.
        public override void Initialize()
        {
            // The hero gets an acid bottle!!
            m_Map.m_mHero.AddItem(
                new GameItem(GameConstants.ITEM_TYPES.AcidSpill, GameConstants.AcidBottleIcon, 5), true);

            //init the map
            m_Map.SetMapSprites(GameConstants.Level6Background, GameConstants.Level6Foreground);
            m_Map.m_bShowHUD = true;

            //init the level logic
            m_nMaxWaves = 8;
            m_nCurrentWave = 0;
            m_nEnemiesPerWave = 50;

            // Starts with two spiders, which are spawned in the loop below.
            m_nEnemiesAlive = 2;
            m_nEnemiesThisRound = m_nEnemiesAlive;
            m_nMaxSpawnPointsThisRound = 2;

            //spiders 
            for (int i = 0; i < m_nEnemiesAlive; i++)
            {
                m_Map.AddObject(new MiniSpider(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            }

            m_Map.m_bShowHUD = true;

            // Produce a message about the new item
            if (Program.theGame.highScores.highScoreData.LastChapterCompleted > 2)
                m_Map.m_HUD.AddMessage(new UIElements.HUD.ScreenMessage("You just received a another item!\nRemember 'Y' to view controls!", 4.0f, Color.Blue));

            utils = new Chapter2Utils();

            base.Initialize();
        }

        // Called every time the game updates the frame.
        public override void Update(GameTime gameTime)
        {
            UpdateLevelRunningTime(gameTime);

            if (m_nCurrentWave <= m_nMaxWaves)
            {
                // Do we have any enemies left??
                if (m_nEnemiesAlive <= EnemyCountOf(0.9f))
                {
                    // If not, did we finish level?
                    if ((m_nCurrentWave == m_nMaxWaves) && (m_nEnemiesAlive != 0))
                    {
                        // no, just end it here.
                        return;
                    }

                    // Create a new wave of objects.
                    m_nCurrentWave++;
                    // Incrementing past the maximum lets the outer check set IsComplete on the
                    // next frame.
                    if (m_nCurrentWave > m_nMaxWaves)
                        return;

                    utils.SpawnEnemies(this, true, true, 0.8f);
                }
            }
            else
            {
                IsComplete = true;
            }
        }

        // Called when the game level has to destroy the level.
        public override void Destroy()
        {
        }

        // callback from game map on any event
        public override void HandleEntityEvent(GameConstants.ENTITY_EVENT eEvent, GameObjects.GameObject gObj)
        {
            switch (eEvent)
            {
                case GameConstants.ENTITY_EVENT.KILLED_ENTITY:   
                    {
                        // Only spider types reduce the alive count; other kills still drop loot
                        // but do not affect wave progress.
                        if (gObj.GetType() == typeof(MiniSpider) || gObj.GetType() == typeof(MegaSpider))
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
