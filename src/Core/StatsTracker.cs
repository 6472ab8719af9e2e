/*
 * Keeps running play statistics as public counters, split into totals that last across levels and
 * per-level values that LevelReset clears. Callers bump counters through ShotFired, GotHit,
 * GotKill and GotCombo as things happen, and feed frame time into Update. They call LevelReset
 * when a level restarts or advances, and GetHitPercentageThisLevel turns the per-level counters
 * into a ratio.
 */
using Telbemex.GameObjects;
using Microsoft.Xna.Framework;

namespace Telbemex.Core
{
    public class StatsTracker
    {
        TelbemexCharacter m_Tracked;

        // Stats.
        // global
        public int nShotsFiredTotal;
        public int nLivesLostTotal;
        public int nTotalHits;
        public int nTotalKills;
        public int nLevelsCompleted;
        public int nTotalLevelsRemaining;
        // this level
        public int nShotsFiredThisLevel;
        public int nLivesLostThisLevel;
        public int nHitsThisLevel;
        public int nKillsThisLevel;
        public int nCombosThisLevel;
        public float fTimePlayed;
        public int m_nScoreThisLevel;
        public int nBonusThisLevel;

        public StatsTracker(TelbemexCharacter track)
        {
            m_Tracked = track;
        }

        public void ShotFired()
        {
            nShotsFiredTotal++;
            nShotsFiredThisLevel++;
        }

        public void GotHit()
        {
            nHitsThisLevel++;
            nTotalHits++;
        }

        public void GotKill()
        {
            nKillsThisLevel++;
            nTotalKills++;
        }

        public void GotCombo()
        {
            nCombosThisLevel++;
        }

        public void Update(GameTime gTime)
        {
            fTimePlayed += (float)gTime.ElapsedGameTime.TotalSeconds;
        }

        /// <summary>
        /// When bNextLevel is true, the level time, level score and level lives lost are cleared
        /// and the completion count advances, so the third completion leaves nTotalLevelsRemaining
        /// at 17. When it is false, those values are kept. In both cases the shot, hit, kill and
        /// combo counters for the level start over.
        /// </summary>
        public void LevelReset(bool bNextLevel)
        {
            if(bNextLevel)
            {
                fTimePlayed = 0;
                nLevelsCompleted++;
                nTotalLevelsRemaining = 20 - nLevelsCompleted;
                m_nScoreThisLevel = 0;
                nLivesLostThisLevel = 0;
            }
            else
            {
                // Only a reset after a death counts as a life lost.
                nLivesLostThisLevel++; nLivesLostTotal++;
            }
            nShotsFiredThisLevel = 0;
            nHitsThisLevel = 0;
            nKillsThisLevel = 0;
            nCombosThisLevel = 0;
        }

        public int GetHitPercentageThisLevel()
        {
            if (nShotsFiredThisLevel == 0)
                return 0;
            // The result is truncated toward zero, so 3 hits from 8 shots gives 37.5, returned as
            // 37.
            return (int)((float)nHitsThisLevel / nShotsFiredThisLevel * 100.0f);
        }
    }
}
