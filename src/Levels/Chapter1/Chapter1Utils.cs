/*
 * Spawns a wave of Johnny5 enemies spread evenly along four edges of a rectangle, and adds them to
 * the level's map and alive count. When enabled, each enemy has a one-in-five chance of being a
 * Johnny6 instead. Both overloads work out the round size from the level's per-wave count and wave
 * number, split it over four spawn points, and step each point along a fixed direction. The second
 * overload also raises enemy health and resets the round count to the alive count. The position
 * fields are scratch state carried between loop iterations.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;

using Telbemex.GameObjects;

namespace Telbemex.Levels.Chapter1
{
    public class Chapter1Utils
    {
        /// <summary>
        /// Unit X and Y step directions; vPos is the base corner, reset to (50,50) on every call.
        /// </summary>
        Vector2 vLine;
        Vector2 vLine2;
        Vector2 vPos;

        Vector2 vSpawnVec;
        Vector2 vSpawnPos;

        public Chapter1Utils()
        {
            vLine = new Vector2(1f, 0f);
            vLine2 = new Vector2(0f, 1f);
            vPos = new Vector2(50f, 50f);

        }

        public void SpawnEnemies(GameLevelLogic lvlLogic, bool bSpawn6, bool bIncSpeed, float fSpeedMod)
        {
            lvlLogic.m_nEnemiesThisRound = lvlLogic.m_nEnemiesPerWave + lvlLogic.m_nCurrentWave * 2;
            int nEnemies = 0;
            vPos.X = 50f;
            vPos.Y = 50f;
            float fOffset = 0f;
            // Integer division drops the remainder: 7 enemies give 1 per point, so 4 spawn. A
            // result of 0 is raised to 1, so every call spawns at least 4.
            int nEnemiesPerSpawnPoint = lvlLogic.m_nEnemiesThisRound / 4;
            if (nEnemiesPerSpawnPoint == 0)
            {
                nEnemiesPerSpawnPoint = 1;
            }
            // Spacing so each row or column spans about 550 units; 4 per point gives a step of 137
            // and offsets 0, 137, 274, 411.
            int nStep = 550 / nEnemiesPerSpawnPoint;
            vSpawnVec = vLine;
            vSpawnPos = vPos;
            for (int i = 0; i < 4; i++)
            {
                if (i >= 2)
                {
                    vSpawnVec = vLine2;
                }
                // Each case builds on the previous iteration's vSpawnPos. i=0 starts at (50,50)
                // stepping in X, and i=1 moves to (50,450) stepping in X. i=2 returns to (50,50)
                // stepping in Y, and i=3 moves to (550,50) stepping in Y, tracing the top, bottom,
                // left and right edges.
                switch (i)
                {
                    case 0:
                        vSpawnPos = vPos;
                        break;
                    case 1:
                        vSpawnPos.Y += 400f;
                        break;
                    case 2:
                        vSpawnPos.X = 50f;
                        vSpawnPos.Y = 50f;
                        break;
                    case 3:
                        vSpawnPos.X += 500f;
                        break;
                }
                fOffset = 0f;
                for (int j = 0; j < nEnemiesPerSpawnPoint; j++)
                {
                    Vector2 vVec = vSpawnPos + vSpawnVec * fOffset;
                    fOffset += nStep;
                    GameObject gObj = null;
                    if (bSpawn6 && lvlLogic.m_randomGen.Next(5) == 1)
                    {
                        gObj = new GameObjects.Johnny6(vVec, lvlLogic.m_Map);
                    }
                    else
                    {
                        gObj = new GameObjects.Johnny5(vVec, lvlLogic.m_Map);
                    }
                    if (bIncSpeed)
                    {
                        // NextDouble is in [0,1), so with fSpeedMod 0.5 the added speed is in
                        // [0,2); a smaller fSpeedMod widens the range.
                        gObj.m_fSpeed = GameConstants.JohnnyBaseSpeed + (float)(lvlLogic.m_randomGen.NextDouble() / fSpeedMod);
                    }
                    lvlLogic.m_Map.AddObject(gObj);
                    nEnemies++;
                }
            }
            lvlLogic.m_nEnemiesAlive += nEnemies;
        }

        /// <summary>
        /// Same layout as the overload above, plus HealthMod added to each enemy's health and
        /// maximum health.
        /// </summary>
        public void SpawnEnemies(GameLevelLogic lvlLogic, bool bSpawn6, bool bIncSpeed, float fSpeedMod, int HealthMod)
        {
            lvlLogic.m_nEnemiesThisRound = lvlLogic.m_nEnemiesPerWave + lvlLogic.m_nCurrentWave * 2;
            int nEnemies = 0;
            vPos.X = 50f;
            vPos.Y = 50f;
            float fOffset = 0f;
            int nEnemiesPerSpawnPoint = lvlLogic.m_nEnemiesThisRound / 4;
            if (nEnemiesPerSpawnPoint == 0)
            {
                nEnemiesPerSpawnPoint = 1;
            }
            int nStep = 550 / nEnemiesPerSpawnPoint;
            vSpawnVec = vLine;
            vSpawnPos = vPos;
            for (int i = 0; i < 4; i++)
            {
                if (i >= 2)
                {
                    vSpawnVec = vLine2;
                }
                switch (i)
                {
                    case 0:
                        vSpawnPos = vPos;
                        break;
                    case 1:
                        vSpawnPos.Y += 400f;
                        break;
                    case 2:
                        vSpawnPos.X = 50f;
                        vSpawnPos.Y = 50f;
                        break;
                    case 3:
                        vSpawnPos.X += 500f;
                        break;
                }
                fOffset = 0f;
                for (int j = 0; j < nEnemiesPerSpawnPoint; j++)
                {
                    Vector2 vVec = vSpawnPos + vSpawnVec * fOffset;
                    fOffset += nStep;
                    GameObject gObj = null;
                    if (bSpawn6 && lvlLogic.m_randomGen.Next(5) == 1)
                    {
                        gObj = new GameObjects.Johnny6(vVec, lvlLogic.m_Map);
                    }
                    else
                    {
                        gObj = new GameObjects.Johnny5(vVec, lvlLogic.m_Map);
                    }
                    if (bIncSpeed)
                    {
                        gObj.m_fSpeed = GameConstants.JohnnyBaseSpeed + (float)(lvlLogic.m_randomGen.NextDouble() / fSpeedMod);
                    }
                    gObj.m_nHealth += HealthMod;
                    gObj.m_nMaxHealth += HealthMod;
                    lvlLogic.m_Map.AddObject(gObj);
                    nEnemies++;
                }
            }
            lvlLogic.m_nEnemiesAlive += nEnemies;
            // After this, the round count equals the alive count, so a caller that later subtracts
            // alive from round gets only the kills made since this spawn.
            lvlLogic.m_nEnemiesThisRound = lvlLogic.m_nEnemiesAlive;
        }
    }
}
