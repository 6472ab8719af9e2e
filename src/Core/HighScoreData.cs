/*
 * Serializable record of high-score names, their matching scores and the last chapter completed.
 */
using System;

namespace Telbemex.Core
{
    [Serializable]
    public struct HighScoreData
    {
        public string[] strNames;
        public int[] nScores;

        public int LastChapterCompleted;
    }
}
