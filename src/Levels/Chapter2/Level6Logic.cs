/*
 * Runs level 6. Initialize starts the chapter 2 music, gives the hero a shotgun, sets the level
 * art and wave counters, and places two mini spiders around the player. Update calls Chapter2Utils
 * to spawn the next wave whenever m_nEnemiesAlive falls to the threshold returned by EnemyCountOf.
 * It sets IsComplete once the sixth wave has been reached and m_nEnemiesAlive has hit zero.
 * HandleEntityEvent keeps the count in step by subtracting one for each MiniSpider killed.
 */
using Telbemex.GameObjects;
using Microsoft.Xna.Framework;
using Telbemex.Levels;
using Telbemex.Event;
using Telbemex.Rendering;
using Microsoft.Xna.Framework.Media;

namespace Telbemex.Levels.Chapter2
{
    class Level6Logic : GameLevelLogic, IGameEventListener
    {
        Chapter2Utils utils;

        public Level6Logic(GameMap gameMap) : base(gameMap)
        {
        }

        public override void Initialize()
        {
            MediaPlayer.Play(Program.theGame.Content.Load<Song>(GameConstants.Chapter2Music));
            MediaPlayer.Volume = GameConstants.fDefaultMusicVolume;
            m_Map.m_mHero.AddWeapon(new Weapon(0.4f, 
                GameConstants.AMMO_TYPES.Shotgun, m_Map.m_mHero.m_nTeam, m_Map.m_mHero, 
                new GameSprite(GameConstants.ShotgunIcon)), true);
                
            m_Map.SetMapSprites(GameConstants.Level6Background, GameConstants.Level6Foreground);
             m_Map.m_bShowHUD = true;

            m_nMaxWaves = 6;
            m_nCurrentWave = 0;
            m_nEnemiesPerWave = 75;
            m_nMaxSpawnPointsThisRound = 5;
            // The two opening spiders are counted here, so the decrements in HandleEntityEvent
            // start from the correct total.
            m_nEnemiesAlive = 2;

            m_nEnemiesThisRound = m_nEnemiesAlive;

           for(int i =0; i < m_nEnemiesAlive; i++)
           {
               m_Map.AddObject(new MiniSpider(m_Map.GenerateSpawnAroundPlayer(), m_Map));
           }

            m_Map.m_bShowHUD = true;

            utils = new Chapter2Utils();

            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            UpdateLevelRunningTime(gameTime);
            if (m_nCurrentWave <= m_nMaxWaves)
            {
                // A trace of the last wave: at wave 6 with spiders still alive, Update returns and
                // waits. Once the count hits zero, the wave counter rises to 7 and Update returns
                // without spawning. The next Update finds 7 > 6 and sets IsComplete.
                if (m_nEnemiesAlive <= EnemyCountOf(1f))
                {
                    if (m_nCurrentWave == m_nMaxWaves && m_nEnemiesAlive != 0)
                    {
                        return;
                    }
                    else
                        m_nCurrentWave++;
                    if (m_nCurrentWave > m_nMaxWaves)
                        return;
                    // Runs only for waves 1 through 6, after the counter has been advanced.
                    utils.SpawnEnemies(this, false, true, 8f/10f);
                }
            }
            else
                IsComplete = true;
        }

        public override void Destroy()
        {
            return;
        }

        public override void HandleEntityEvent(GameConstants.ENTITY_EVENT eEvent, GameObject gObj)
        {
            switch (eEvent)
            {
                case GameConstants.ENTITY_EVENT.KILLED_ENTITY:
                    // This is an exact type match, so only MiniSpider itself lowers the count, not
                    // any type derived from it. Any killed object whose m_bCanDropPowerup is true
                    // can spawn a powerup, whatever its type.
                    if (gObj.GetType() == typeof(MiniSpider))
                        m_nEnemiesAlive--;
                    if (gObj.m_bCanDropPowerup)
                        m_Map.SpawnRandomPowerup(this,gObj);

                    break;
            }
        }
    }
}
