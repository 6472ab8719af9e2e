/*
 * Runs a wave-based level. Initialize sets the map art, places four Johnny5 enemies near the hero,
 * gives the hero a rocket weapon and sets the wave counters. Update starts the next wave through
 * Chapter1Utils whenever the living count falls to the threshold, and completes the level once
 * eight waves are spent. HandleEntityEvent lowers the living count on kills, which is what lets
 * Update advance.
 */
using Telbemex.Event;
using Telbemex.GameObjects;
using Telbemex.Rendering;
using Telbemex.UIElements.HUD;
using Microsoft.Xna.Framework;

namespace Telbemex.Levels.Chapter1 {

    class Level2Logic : GameLevelLogic, IGameEventListener {
        Chapter1Utils chap1Utils;

        /*
     * LEVEL 2 LOGIC
     */

        public Level2Logic(GameMap gameMap)
            : base(gameMap) {
         }


        public override void Initialize() {
            m_Map.SetMapSprites(GameConstants.Level1Background, GameConstants.Level1Foreground);
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(), m_Map));

            
            m_Map.m_bShowHUD = true;

            m_Map.m_mHero.AddWeapon(new Weapon(0.4f, GameConstants.AMMO_TYPES.Rocket, m_Map.m_mHero.m_nTeam, m_Map.m_mHero, new GameSprite(GameConstants.RocketLauncherIcon)), true);

            m_nMaxWaves = 8;
            m_nCurrentWave = 0;
            m_nEnemiesPerWave = 12;
            // Must match the four Johnny5 added above; the kill handler counts down from here.
            m_nEnemiesAlive = 4;
            m_nEnemiesThisRound = 4;

            m_Map.m_bShowHUD = true;


            // The hint appears only when the saved progress shows a chapter past the first
            // completed.
            if (Program.theGame.highScores.highScoreData.LastChapterCompleted > 1) {
                m_Map.m_HUD.AddMessage(new ScreenMessage("You just received a new weapon!\nRemember 'Y' to view controls!", 3, Color.Blue));
            }

            chap1Utils = new Chapter1Utils();
            
            base.Initialize();
        }

        public override void Update(GameTime gameTime) {
            UpdateLevelRunningTime(gameTime);


            // Waves 1 to 8 start whenever the living count drops to EnemyCountOf(0.5). During wave
            // 8 nothing more spawns until every enemy is dead; the counter then moves to 9 with no
            // spawn, and the next Update falls to the else branch and marks the level complete.
            if (m_nCurrentWave <= m_nMaxWaves) {
                if (m_nEnemiesAlive <= EnemyCountOf(0.5f)) {
                    if (m_nCurrentWave == m_nMaxWaves && m_nEnemiesAlive != 0)
                        return;
                    
                    m_nCurrentWave++;

                    if (m_nCurrentWave > m_nMaxWaves)
                        return;

                    chap1Utils.SpawnEnemies(this, true, true, 4f);
                }
            }
            else {
                //This level is done.
                IsComplete = true;
            }

        }

        public override void Destroy() {
        }


        public override void HandleEntityEvent(GameConstants.ENTITY_EVENT eEvent, GameObject gObj) {
            switch (eEvent) {
                case GameConstants.ENTITY_EVENT.KILLED_ENTITY:
                    // Exact type comparison, so only these two classes count toward the living
                    // total, not subclasses.
                    if (gObj.GetType() == typeof(Telbemex.GameObjects.Johnny5) ||
                        gObj.GetType() == typeof(Telbemex.GameObjects.Johnny6)) {
                        m_nEnemiesAlive--;
                    }

                    // The drop roll applies to any killed object with the flag, whether or not it
                    // was counted.
                    if (gObj.m_bCanDropPowerup) {
                        m_Map.SpawnRandomPowerup(this, gObj);
                    }
                    break;


            }
        }

    }
}
