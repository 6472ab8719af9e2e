using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Telbemex.GameObjects;
using Telbemex.GameObjects.Powerups;

namespace Telbemex.Levels.Chapter1
{
    /// <summary>
    /// First level: Johnny5 enemies in five waves, with a PlusOne powerup given once per run.
    /// </summary>
    class Level1Logic : GameLevelLogic, Event.IGameEventListener
    {
        static  public bool bDropPlusOne;
        Chapter1Utils chap1Utils;

        public Level1Logic(GameMap gameMap)
            : base(gameMap)
        {         
        }

        // Called when the game level is initialized.
        public override void Initialize()
        {
            //init the map
            m_Map.SetMapSprites(GameConstants.Level1Background, GameConstants.Level1Foreground);

            //create the objects for this level
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            // The flag is static, so the PlusOne powerup drops only the first time this level is
            // played while the process is running.
            if(!bDropPlusOne)
            {
                bDropPlusOne = true;
                m_Map.AddPowerupObject(new PlusOne(new Vector2(320, 240), m_Map));
            }
            m_Map.m_bShowHUD = true;

            //init the level logic
            m_nMaxWaves = 5;
            m_nCurrentWave = 0;     
            m_nEnemiesPerWave = 9;
            // Must match the four Johnny5s added above, or the wave thresholds would be off.
            m_nEnemiesAlive = 4;
            m_nEnemiesThisRound = 4; 

            chap1Utils = new Chapter1Utils();

            base.Initialize();

            MediaPlayer.Play(Program.theGame.Content.Load<Song>(GameConstants.Chapter1Music));
            MediaPlayer.Volume = GameConstants.fDefaultMusicVolume;
        }

        // Called every time the game updates the frame.
        public override void Update(GameTime gameTime)
        {
            UpdateLevelRunningTime(gameTime);

            if (m_nCurrentWave <= m_nMaxWaves)
            {
                // Do we have any enemies left??
                if (m_nEnemiesAlive <= EnemyCountOf(0.5f))
                {
                    // If not, did we finish level?
                    if ((m_nCurrentWave == m_nMaxWaves) && (m_nEnemiesAlive != 0))
                    {
                        // no, just end it here.
                        return;
                    }

                    // Create a new wave of objects.
                    m_nCurrentWave++;
                    // Going past the maximum wave makes the next frame hit the else branch and
                    // complete the level.
                    if (m_nCurrentWave > m_nMaxWaves)
                        return;
                    chap1Utils.SpawnEnemies(this, false, false, 1.0f);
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
                        // An exact type match, so subclasses of Johnny5 would not reduce the alive
                        // count.
                        if (gObj.GetType() == typeof(Johnny5))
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
