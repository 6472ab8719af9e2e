/*
 * Runs a boss level. It sets the chapter-2 combo rules and the level-6 art, adds a SpiderBoss at
 * (300, 300) after the base initialization, and marks the level complete once that boss reports
 * dead. Kill events track spider deaths and may drop powerups.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Telbemex.Core;
using Telbemex.Event;
using Telbemex.GameObjects;
using Telbemex.GameObjects.Chapter2Enemies;

namespace Telbemex.Levels.Chapter2
{
    class Level10Logic : GameLevelLogic, IGameEventListener
    {
        private Chapter2Utils utils;
        private SpiderBoss spiderBoss;
        #region constructor
        public Level10Logic(GameMap gameMap)
            : base(gameMap)
        {
        }
        #endregion
        #region overrides
        public override void Initialize()
        {
            // reset hero's combos
            m_Map.m_mHero.ResetCombos(GameConstants.ComboKillReqChp2,
                                      GameConstants.ComboTimeLimChp2);

            m_Map.SetMapSprites(GameConstants.Level6Background, 
                                GameConstants.Level6Foreground);
            m_Map.m_bShowHUD = true;

            utils = new Chapter2Utils();
            base.Initialize();
            // instantiate spiderboss
            spiderBoss = new SpiderBoss(new Vector2(300, 300), m_Map);
            m_Map.AddObject(spiderBoss);
        }

        public override void Update(GameTime gameTime)
        {
            UpdateLevelRunningTime(gameTime);

            // if the spider boss is dead then quit
            if (spiderBoss.m_bDead)
            {
                this.IsComplete = true;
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
                    // The living count drops for spider kills, but Update here ends the level on
                    // the boss alone.
                    if (gObj.GetType() == typeof(MiniSpider) ||
                        gObj.GetType() == typeof(MegaSpider))
                    {
                        m_nEnemiesAlive--;
                    }

                    // Any kill carrying the flag can drop a random powerup, whatever its type.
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
