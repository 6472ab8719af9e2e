/*
 * Holds spawn data and spawning routines for chapter 2 spider waves. The constructor fills eight
 * fixed spawn points, two row origins and a row length, and loads the horde sound into a static
 * field shared by every instance. Each SpawnEnemies call sets the round's count from the wave
 * number. On even waves it flips bTop and lays spiders in a horizontal row from the top or bottom
 * origin; on odd waves it scatters them within 40 units of randomly picked spawn points. Each
 * spawned object is added to the map and counted into the level's alive total.
 */
using Telbemex.Core;
using Telbemex.GameObjects;
using Telbemex.Rendering;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Telbemex.Levels.Chapter2
{
    public class Chapter2Utils
    {
        /// <summary>
        /// array of spawn points
        /// </summary>
        public Vector2[] vChapter2SpawnPoints;

        /// <summary>
        /// how many spawn points there are
        /// </summary>
        public int SpawnPoints;

        // For the facestucky stuff
        public static SoundFXPlayer sndHordeSpawn = null;
        public Vector2 vTop; // one point on top
        public Vector2 vBottom; // one point on bottom
        /// <summary>
        /// Step direction along a row; with (1,0) each spider is placed spacing units to the right
        /// of the previous one.
        /// </summary>
        public Vector2 vDirection;
        /// <summary>
        /// Total row length, divided by the number of spiders per spawn point to get the spacing.
        /// </summary>
        public int nLength;
        /// <summary>
        /// Chooses the row for the next line wave; it is flipped before use, so the starting value
        /// of true makes the first line wave use the bottom row.
        /// </summary>
        public bool bTop;

        public Chapter2Utils()
        {
            // SpawnPoints must match this array's length, because it bounds the random index into
            // it.
            vChapter2SpawnPoints = new Vector2[8];
            vChapter2SpawnPoints[0] = new Vector2(30, 30);
            vChapter2SpawnPoints[1] = new Vector2(37, 213);
            vChapter2SpawnPoints[2] = new Vector2(49, 370);
            vChapter2SpawnPoints[3] = new Vector2(492, 50);
            vChapter2SpawnPoints[4] = new Vector2(492, 230);
            vChapter2SpawnPoints[5] = new Vector2(492, 370);
            vChapter2SpawnPoints[6] = new Vector2(320, 40);
            vChapter2SpawnPoints[7] = new Vector2(320, 370);

            SpawnPoints = 8;

            // Load the sound effect!
            if (sndHordeSpawn == null)
            {
                // Created only when no earlier instance has loaded it, since the field is static.
                sndHordeSpawn = new SoundFXPlayer(GameConstants.SpiderHordeSpawnSoundPath,
                    false);
            }

            vTop = new Vector2(50, 50);
            vBottom = new Vector2(50, 425);
            nLength = 520;
            vDirection = new Vector2(1, 0);
            bTop = true;
        }
        
        /// <summary>
        /// Make a noise for the beggining of an attack
        /// </summary>
        public void HordeSpawnSfx()
        {
            if (sndHordeSpawn != null)
                sndHordeSpawn.PlaySound();
        }

        /// <summary>
        /// Spawn the crazy face hugger spiders
        /// </summary>
        /// <param name="lvlLogic"></param>
        /// <param name="bSpawnMegas"></param>
        /// <param name="bIncSpeed"></param>
        /// <param name="fAmt"></param>
        public void SpawnEnemies(GameLevelLogic lvlLogic, bool bSpawnMegas, bool bIncSpeed, float fAmt)
        {
            // The count grows by two per wave; for example, 10 per wave at wave 3 gives 16.
            lvlLogic.m_nEnemiesThisRound = lvlLogic.m_nEnemiesPerWave + (lvlLogic.m_nCurrentWave * 2);

            // Even waves use the row layout and odd waves the scattered layout.
            bool bUseLine = (lvlLogic.m_nCurrentWave % 2) == 0;

            if (bUseLine)
            {
                bTop = !bTop;
            }

            int nSpawnCount = 0;

            // Integer division, so 16 enemies over 3 spawn points gives 5 each and only 15 spiders
            // spawn.
            int nNumPerSpawn = lvlLogic.m_nEnemiesThisRound / lvlLogic.m_nMaxSpawnPointsThisRound;

            // When there are more spawn points than enemies, every point receives the full count.
            if (nNumPerSpawn == 0)
                nNumPerSpawn = lvlLogic.m_nEnemiesThisRound;

            // The division is done on integers before the float conversion, so 520 / 3 gives 173.
            float spacing = nLength / nNumPerSpawn;

            for (int i = 0; i < lvlLogic.m_nMaxSpawnPointsThisRound; i++)
            {
                // Pick spawn locations
                int nSpawnPoint = lvlLogic.m_randomGen.Next(SpawnPoints);
                // offset restarts at zero for each spawn point, so on line waves every group
                // starts from the same row origin.
                float offset = 0.0f;

                for (int j = 0; j < nNumPerSpawn; j++)
                {
                    // vTemp is a shared static vector reused here as a random 0 to 39 jitter; only
                    // the scattered layout reads it.
                    GameConstants.vTemp.X = lvlLogic.m_randomGen.Next(40);
                    GameConstants.vTemp.Y = lvlLogic.m_randomGen.Next(40);

                    GameObject spider;
                    if (bUseLine)
                    {
                        if (bTop)
                        {
                            spider = new MiniSpider(vTop + vDirection * offset,
                            lvlLogic.m_Map);
                        }
                        else
                        {
                            spider = new MiniSpider(vBottom + vDirection * offset,
                                lvlLogic.m_Map);
                        }
                        // Advances along the row; with 5 per point the spiders sit 104 units
                        // apart, from x 50 to x 466.
                        offset += spacing;
                    }
                    else
                        spider = new MiniSpider(vChapter2SpawnPoints[nSpawnPoint] +
                            GameConstants.vTemp, lvlLogic.m_Map);

                    // Replaces the default speed with fAmt plus a random value in [0, 1).
                    if (bIncSpeed)
                        spider.m_fSpeed = fAmt + (float)lvlLogic.m_randomGen.NextDouble();

                    lvlLogic.m_Map.AddObject(spider);

                    nSpawnCount++;
                }

                // Spawn a big scary box guy
                if (bSpawnMegas)
                {
                    // One MegaSpider per spawn point, placed exactly on the picked point even on
                    // line waves.
                    lvlLogic.m_Map.AddObject(
                        new MegaSpider(vChapter2SpawnPoints[nSpawnPoint], lvlLogic.m_Map));
                    nSpawnCount++;
                }
            }

            // Update enemy Counts
            lvlLogic.m_nEnemiesAlive += nSpawnCount;
        }

        /// <summary>
        /// Same layout as the overload above, but it also adds HealthMod to each MiniSpider's
        /// health and max health and records the number actually spawned.
        /// </summary>
        public void SpawnEnemies(GameLevelLogic lvlLogic, bool bSpawnMegas, bool bIncSpeed,
            float fAmt, int HealthMod)
        {
            lvlLogic.m_nEnemiesThisRound = lvlLogic.m_nEnemiesPerWave + (lvlLogic.m_nCurrentWave * 2);

            bool bUseLine = (lvlLogic.m_nCurrentWave % 2) == 0;

            if (bUseLine)
            {
                bTop = !bTop;
            }

            int nSpawnCount = 0;

            int nNumPerSpawn = lvlLogic.m_nEnemiesThisRound / lvlLogic.m_nMaxSpawnPointsThisRound;

            // Runs after nNumPerSpawn is computed, so with 0 enemies nNumPerSpawn is 0 and the
            // fallback below makes it 1, keeping the spacing divisor non-zero.
            if (lvlLogic.m_nEnemiesThisRound == 0)
                lvlLogic.m_nEnemiesThisRound = 1;

            if (nNumPerSpawn == 0)
                nNumPerSpawn = lvlLogic.m_nEnemiesThisRound;

            float spacing = nLength / nNumPerSpawn;

            for (int i = 0; i < lvlLogic.m_nMaxSpawnPointsThisRound; i++)
            {
                // Pick spawn locations
                int nSpawnPoint = lvlLogic.m_randomGen.Next(SpawnPoints);
                float offset = 0.0f;

                for (int j = 0; j < nNumPerSpawn; j++)
                {
                    GameConstants.vTemp.X = lvlLogic.m_randomGen.Next(40);
                    GameConstants.vTemp.Y = lvlLogic.m_randomGen.Next(40);

                    GameObject spider;
                    if (bUseLine)
                    {
                        if (bTop)
                        {
                            spider = new MiniSpider(vTop + vDirection * offset,
                            lvlLogic.m_Map);
                        }
                        else
                        {
                            spider = new MiniSpider(vBottom + vDirection * offset,
                                lvlLogic.m_Map);
                        }
                        offset += spacing;
                    }
                    else
                        spider = new MiniSpider(vChapter2SpawnPoints[nSpawnPoint] +
                            GameConstants.vTemp, lvlLogic.m_Map);

                    if (bIncSpeed)
                        spider.m_fSpeed = fAmt + (float)lvlLogic.m_randomGen.NextDouble();

                    // Adding to both values lets the spider still start at full health.
                    spider.m_nHealth += HealthMod;
                    spider.m_nMaxHealth += HealthMod;

                    lvlLogic.m_Map.AddObject(spider);

                    nSpawnCount++;
                }

                // Spawn a big scary box guy
                if (bSpawnMegas)
                {
                    lvlLogic.m_Map.AddObject(
                        new MegaSpider(vChapter2SpawnPoints[nSpawnPoint], lvlLogic.m_Map));
                    nSpawnCount++;
                }
            }

            // Update enemy Counts
            lvlLogic.m_nEnemiesAlive += nSpawnCount;
            // Stores the real total, MegaSpiders included; integer division and the per-point
            // fallback can make it differ from the formula above.
            lvlLogic.m_nEnemiesThisRound = nSpawnCount;
        }
    }
}
