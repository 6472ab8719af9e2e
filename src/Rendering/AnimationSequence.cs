using Microsoft.Xna.Framework;

namespace Telbemex.Rendering
{
    /// <summary>
    /// One animation cut from a sprite sheet into equal frames, timed evenly over the total time.
    /// </summary>
    public class AnimationSequence
    {
        /// <summary>
        /// Each rectangle is a frame of action
        /// </summary>
        public Rectangle[] m_srcFrames;

        /// <summary>
        /// Current frame that we're on
        /// </summary>
        public int m_nCurrentFrame;

        /// <summary>
        /// Total number of frames
        /// </summary>
        public int m_nTotalFrames;

        /// <summary>
        /// Time spent in each frame
        /// </summary>
        public float m_fFrameTime;

        /// <summary>
        /// Current frame time
        /// </summary>
        public float m_fCurrentFrameTime;

        public float m_fTotalTime;

        /// <summary>
        /// Stopped?
        /// </summary>
        public bool m_bStopped;

        /// <summary>
        /// Play the animation only once?
        /// </summary>
        public bool m_bPlayOnce;

        /// <summary>
        /// Initializes us with stuff
        /// </summary>
        /// <param name="vSrcRect">Source rectangle</param>
        /// <param name="nFrameWidth">Width of one frame</param>
        /// <param name="nFrameHeight">Height of one frame</param>
        /// <param name="fTotalTime">Time for the entire animation to play</param>
        /// <param name="bPlayOnce">play this animation once?</param>
        public void Initialize(Rectangle vSrcRect, int nFrameWidth, int nFrameHeight,
            float fTotalTime, bool bPlayOnce)
        {
            // Reset time spent
            m_fCurrentFrameTime = 0.0f;
            // The frame count is columns times rows inside the source rectangle.
            m_nCurrentFrame = 0;

            // Calculate total number of frames
            m_nTotalFrames = (vSrcRect.Right - vSrcRect.Left) / nFrameWidth *
                ((vSrcRect.Bottom - vSrcRect.Top) / nFrameHeight);

            // Total time / number of frames = time per frame
            m_fFrameTime = fTotalTime / m_nTotalFrames;
            // E.g. a 48x16 source with 16x16 frames gives 3 frames, so 0.3s total is 0.1s per
            // frame.
            m_fTotalTime = fTotalTime;

            // specify number of frames on bmp.
            m_srcFrames = new Rectangle[m_nTotalFrames];

            // Parse the bmp for the smaller frames
            int nLeft = vSrcRect.Left;
            int nTop = vSrcRect.Top;

            // Frames are laid out row by row, moving to the next row when the right edge is
            // reached.
            for (int i = 0; i < m_nTotalFrames; i++)
            {
                m_srcFrames[i].X = nLeft;
                m_srcFrames[i].Y = nTop;

                m_srcFrames[i].Height = nFrameHeight;
                m_srcFrames[i].Width = nFrameWidth;

                // Go to the "next" line if no whole frame is left on this one
                nLeft += nFrameWidth;
                if (nLeft + nFrameWidth > vSrcRect.Right)
                {
                    nLeft = vSrcRect.Left;
                    nTop += nFrameHeight;
                }
            }

            // Start it off!
            m_bStopped = false;
            m_bPlayOnce = bPlayOnce;
        }

        /// <summary>
        /// Update time in this sequence and change frames if needed
        /// </summary>
        /// <param name="gameTime"></param>
        public void Step(GameTime gameTime)
        {
            // Time keeps adding up while stopped, so after Play the frame can change at once.
            m_fCurrentFrameTime += (float) gameTime.ElapsedGameTime.TotalSeconds;

            if (m_bStopped)
                return;

            if (m_fCurrentFrameTime > m_fFrameTime)
            {
                // Time to change frames!
                m_nCurrentFrame++;
                // Leftover time is thrown away, so each frame runs a bit longer than m_fFrameTime.
                m_fCurrentFrameTime = 0.0f;

                // Wrap around to the first frame
                if (m_nCurrentFrame >= m_nTotalFrames)
                {
                    // Unless we want it to play only once!
                    if (m_bPlayOnce)
                    {
                        // A play-once animation stays on its last frame.
                        m_nCurrentFrame = m_nTotalFrames - 1;
                        Stop();
                    }
                    else
                        m_nCurrentFrame = 0;
                }

            }
        }

        /// <summary>
        /// Pause the current frame
        /// </summary>
        public void Stop()
        {
            m_bStopped = true;
        }

        /// <summary>
        /// Continue
        /// </summary>
        public void Play()
        {
            m_bStopped = false;
        }

        /// <summary>
        /// Get the current frame in this sequence
        /// </summary>
        /// <returns></returns>
        public Rectangle GetCurrentFrame()
        {
            // m_nCurrentFrame is kept between 0 and m_nTotalFrames - 1 by Step.
            return m_srcFrames[m_nCurrentFrame];
        }
    }
}
