/*
 * Spawns chapter 3 waves around the hero. Skeletons are placed at distance nDist from the hero, in
 * the direction of a point from GenerateSpawnAroundPlayer. BigSkeletons and at most one bat are
 * then added at generated points. Both overloads add the spawned count to the level's alive total.
 * The HealthMod overload also raises health, spawns BigSkeletons only when bBigSkele is set, and
 * copies the alive total into m_nEnemiesThisRound.
 */
using System;
using Telbemex.Core;
using Telbemex.GameObjects;
using Telbemex.GameObjects.Chapter3Enemies;
using Microsoft.Xna.Framework;

namespace Telbemex.Levels.Chapter3
{
    /// <summary>
    /// Helper class for keeping track of Level3 stuff
    /// </summary>
    public class Chapter3Utils
    {
        public Chapter3Utils()
        {
        }

        public void SpawnEnemies(GameLevelLogic lvlLogic, int nDist, bool bBigSkele, int nBigAmt,
            bool bFaster, float fAmt, bool bBats)
        {
            // The skeleton count grows by two per wave above m_nEnemiesPerWave.
            lvlLogic.m_nEnemiesThisRound = lvlLogic.m_nEnemiesPerWave + (lvlLogic.m_nCurrentWave * 2);
            int nSpawned = 0;

            // Skeletons
            for (int i = 0; i < lvlLogic.m_nEnemiesThisRound; i++)
            {
                // Get non Player spawn position
                Vector2 vSpawnPoint = lvlLogic.m_Map.GenerateSpawnAroundPlayer(50);
                // Only the direction from the hero to the generated point is kept; normalising and
                // scaling by nDist puts the skeleton exactly nDist away, so a point 80 units to
                // the right with nDist 200 lands 200 units to the right.
                Vector2 vModFromPoint = vSpawnPoint - lvlLogic.m_Map.m_mHero.m_vPosition;

                vModFromPoint.Normalize();

                vModFromPoint *= nDist;
                vSpawnPoint = vModFromPoint + lvlLogic.m_Map.m_mHero.m_vPosition;

                lvlLogic.m_Map.AddObject(new Skeleton(vSpawnPoint,
                    lvlLogic.m_Map));

                nSpawned++;
            }

            for (int i = 0; i < nBigAmt; i++)
            {
                GameObject gObj = new BigSkeleton(lvlLogic.m_Map.GenerateSpawnAroundPlayer(), lvlLogic.m_Map);
                // Speed is the base plus a random value below 0.5 / fAmt; for example, fAmt 2 adds
                // less than 0.25.
                gObj.m_fSpeed = GameConstants.BigSkeletonBaseSpeed + (float)(lvlLogic.m_randomGen.NextDouble() / 2d / fAmt);
                lvlLogic.m_Map.AddObject(gObj);

                nSpawned++;
            }

            if (bBats)
            {
                // At most one bat per call.
                lvlLogic.m_Map.AddObject(new TheBat(lvlLogic.m_Map.GenerateSpawnAroundPlayer(), lvlLogic.m_Map));
                nSpawned++;
            }

            lvlLogic.m_nEnemiesAlive += nSpawned;
        }

        /// <summary>
        /// Same skeleton placement as above, but it also adds HealthMod to the health and max
        /// health of every skeleton and BigSkeleton.
        /// </summary>
        public void SpawnEnemies(GameLevelLogic lvlLogic, int nDist, bool bBigSkele, int nBigAmt,
            bool bFaster, float fAmt, bool bBats, int HealthMod)
        {
            lvlLogic.m_nEnemiesThisRound = lvlLogic.m_nEnemiesPerWave + (lvlLogic.m_nCurrentWave * 2);
            int nSpawned = 0;

            // Skeletons
            for (int i = 0; i < lvlLogic.m_nEnemiesThisRound; i++)
            {
                // Get non Player spawn position
                Vector2 vSpawnPoint = lvlLogic.m_Map.GenerateSpawnAroundPlayer(50);
                Vector2 vModFromPoint = vSpawnPoint - lvlLogic.m_Map.m_mHero.m_vPosition;

                vModFromPoint.Normalize();

                vModFromPoint *= nDist;
                vSpawnPoint = vModFromPoint + lvlLogic.m_Map.m_mHero.m_vPosition;

                GameObject skeleton = new Skeleton(vSpawnPoint,
                    lvlLogic.m_Map);

                skeleton.m_nHealth += HealthMod;
                skeleton.m_nMaxHealth += HealthMod;

                lvlLogic.m_Map.AddObject(skeleton);

                nSpawned++;
            }

            if (bBigSkele)
            {
                for (int i = 0; i < nBigAmt; i++)
                {
                    GameObject gObj = new BigSkeleton(
                        lvlLogic.m_Map.GenerateSpawnAroundPlayer(),
                        lvlLogic.m_Map);

                    // BigSkeletons here keep the base speed, with no random part.
                    gObj.m_fSpeed = GameConstants.BigSkeletonBaseSpeed;
                    gObj.m_nHealth += HealthMod;
                    gObj.m_nMaxHealth += HealthMod;

                    lvlLogic.m_Map.AddObject(gObj);
                    nSpawned++;
                }
            }

            if (bBats)
            {
                lvlLogic.m_Map.AddObject(new TheBat(lvlLogic.m_Map.GenerateSpawnAroundPlayer(), lvlLogic.m_Map));
                nSpawned++;
            }

            lvlLogic.m_nEnemiesAlive += nSpawned;
            // m_nEnemiesThisRound takes the whole alive total, so it includes enemies still alive
            // from earlier waves.
            lvlLogic.m_nEnemiesThisRound = lvlLogic.m_nEnemiesAlive;
        }
    }
}
