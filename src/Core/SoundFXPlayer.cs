/*
 * Plays one loaded sound effect through a fixed-size pool of instance slots, so several copies of
 * it can overlap. Initialize loads the sound through the game's content manager and allocates an
 * empty slot array. PlaySound fills the first empty slot, or recycles the first stopped one; when
 * every slot is busy, it either drops the request or cuts one slot off and restarts it, depending
 * on the stop-to-play flag. SetInstanceCount rebuilds the pool at a new size, and StopAllInstance
 * halts whatever is still playing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;


namespace Telbemex.Core {
    public class SoundFXPlayer {

        /*
         * A basic sound fx wrapper which holds a limited number of playing instances
         * (5 by default) of one sound effect at the same time. A stopped instance is
         * disposed and replaced with a new one the next time the sound is played.
         */

        #region vars
        private SoundEffect sfx;
        private SoundEffectInstance[] instance;
        /// <summary>
        /// Read only by the two-argument constructor, so changing it affects only players built
        /// afterwards.
        /// </summary>
        public static int nDefaultInstanceCount = 5; //5 instances playing the same thing at the same time!
        private int nMaxInstance;
        bool bStopToPlay;
        bool bInitialized;
        /// <summary>
        /// Slot filled by the most recent successful scan; the overflow branch of PlaySound uses it
        /// to pick which busy slot to replace.
        /// </summary>
        int nLastInstancePlayed;
        #endregion

        public SoundFXPlayer(string strSnd, bool bStopToPlay)
        {
            Initialize(strSnd, bStopToPlay, nDefaultInstanceCount);
        }

        public SoundFXPlayer(string strSnd, bool bStopToPlay, int nInstance)
        {
            Initialize(strSnd, bStopToPlay, nInstance); 
        }

        public void Initialize(string strSnd, bool bStopToPlay, int nInstance)
        {
            sfx = Program.theGame.Content.Load<SoundEffect>(strSnd);
            this.bStopToPlay = bStopToPlay;
            nMaxInstance = nInstance;
            instance = new SoundEffectInstance[nMaxInstance];
            bInitialized = true;
        }

        /// <summary>
        /// Instances are not carried over: on a size change every existing instance is disposed and
        /// a new all-null array of the requested size becomes the pool.
        /// </summary>
        public void SetInstanceCount(int newCnt)
        {
            if (instance == null || nMaxInstance != newCnt)
            {
                if (instance != null)
                {
                    for (int i = 0; i < nMaxInstance; i++)
                    {
                        if (instance[i] != null)
                        {
                            instance[i].Dispose();
                        }
                    }
                }

                instance = new SoundEffectInstance[newCnt];
                nMaxInstance = newCnt;
            }
        }

        public void StopAllInstance()
        {
            if (!bInitialized)
                return;

            for (int i = 0; i < nMaxInstance; i++)
                if (instance[i] != null)
                    if (instance[i].State != SoundState.Stopped)
                    {
                        instance[i].Stop();
                    }
        }

        public void PlaySound(float fVolume)
        {
            if (!bInitialized)
                return;
            
            bool bDone = false;

            // The scan stops at the first hit, so lower slots are always reused first. A null slot
            // gets a fresh instance; a stopped one is disposed before being replaced, so each slot
            // owns at most one live instance.
            for (int i = 0; i < nMaxInstance; i++)
            {


                if (instance[i] == null) {
                    instance[i] = PlayNewInstance(fVolume);
                    bDone = true;
                    nLastInstancePlayed = i;
                    break;
                }
                
                if (instance[i].State == SoundState.Stopped) {
                    bDone = true;
                    instance[i].Dispose();
                    instance[i] = PlayNewInstance(fVolume);
                    nLastInstancePlayed = i;
                    break;
                }
            }

            // Reached only when all slots are busy. If the last played slot was 0 and there are at
            // least two slots, slot 1 is replaced; otherwise slot 0 is. With 5 slots and last
            // index 3, slot 0 restarts. nLastInstancePlayed is not updated here, so repeated
            // overflows keep picking the same slot. Without stop-to-play, the request is silently
            // dropped.
            if (bStopToPlay && !bDone) 
            {
                if (nLastInstancePlayed == 0 && nMaxInstance > 1)
                    nLastInstancePlayed++;
                else
                    nLastInstancePlayed = 0;

                instance[nLastInstancePlayed].Dispose();
                instance[nLastInstancePlayed] = PlayNewInstance(fVolume);
            }

               

        }



        /// <summary>
        /// Starts a new instance of the sound at the given volume and hands it back.
        /// </summary>
        private SoundEffectInstance PlayNewInstance(float fVolume)
        {
            // Each play gets its own instance, so volume set here affects only this copy; the
            // caller stores it in a slot and later disposes it.
            SoundEffectInstance newInstance = sfx.CreateInstance();
            newInstance.Volume = fVolume;
            newInstance.Play();
            return newInstance;
        }

        public void PlaySound()
        {
            // Full volume, 1.0.
            PlaySound(1.0f);
        }
    }
}
