using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Telbemex.Core;
using Telbemex.GameObjects;

namespace Telbemex.Levels
{
    /// <summary>
    /// Extends the base GameTimeline objeect, this class represents what is basiclally a small game.
    /// </summary>
    public abstract class GameLevelLogic : TimeLineObject
    {
        #region Public Instance Vars
        public GameMap m_Map;		//Map 
        public Random m_randomGen;
        public float m_fLevelRunningTime;
        public int m_nMaxWaves;		//How many waves are there?
        public int m_nCurrentWave;		//Current wave
        public int m_nEnemiesPerWave;		//How many enemies per wave?
        public int m_nEnemiesAlive;		//How many are still alive
        public int m_nEnemiesThisRound;
        public int m_nTransitionTime; //Transition timer to next level
        public int m_nMaxSpawnPointsThisRound;
        #endregion


        public GameLevelLogic(GameMap gameMap)
        {
            m_Map = gameMap;
            m_randomGen = new Random();
            m_fLevelRunningTime = 0f;
            m_nMaxWaves = 0;
            m_nCurrentWave = 0;
            m_nEnemiesAlive = 0;
            m_nEnemiesPerWave = 0;
            // Counted down once per CompleteCheck call, so with one call per update this is a
            // delay of about 240 updates before the level reports complete.
            m_nTransitionTime = 240;
        }
        public override void Initialize()
        {
            m_fLevelRunningTime = 0f;
            //Do the default init stuff then proceed to the implementation
        }
        public void UpdateLevelRunningTime(GameTime gameTime)
        {
            m_fLevelRunningTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
        }
        /// <summary>
        /// The fPercent argument is not used; the result is always 30% of m_nEnemiesThisRound,
        /// truncated, e.g. 4 enemies gives 1.
        /// </summary>
        public int EnemyCountOf(float fPercent)
        {
            return (int)(m_nEnemiesThisRound * .3f);
        }

        public override bool CompleteCheck()
        {
            // Called every time IsComplete is set true, so it only returns true after
            // m_nTransitionTime has gone below zero, e.g. 241 calls from 240.
            m_nTransitionTime--;
            if (m_nTransitionTime < 0)
            {
                return true;
            }
            return false;
        }
    }

}
