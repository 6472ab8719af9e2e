/*
 * Holds a sprite sheet with one or more frame sequences described by AnimInfo. Update steps only
 * the sequence selected by m_nCurrentAnim, and Draw copies that sequence's current frame into
 * RcSource just before the base draw. Callers inspect and control the active sequence through
 * GetCurrentSeq, for example pairing it with IsLastFrameInSeq to hold on a final frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Telbemex.Rendering
{
    public struct AnimInfo
    {
        public Rectangle m_vSrcRect;  // location of animation in sprite sheet
        public int m_nFrameWidth;     // width of an individual frame
        public int m_nFrameHeight;    // height of an individual frame
        public float m_fTotalTime;    // how fast to play the animation
        public bool m_bPlayOnce;      // don't loop the animation

        public AnimInfo(Rectangle vSrcRect, int nFrameWidth, int nFrameHeight, float fTotalTime, bool bPlayOnce)
        {
            m_vSrcRect = vSrcRect;
            m_nFrameWidth = nFrameWidth;
            m_nFrameHeight = nFrameHeight;
            m_fTotalTime = fTotalTime;
            m_bPlayOnce = bPlayOnce;
        }

        public void Initialize(Rectangle vSrcRect, int nFrameWidth, int nFrameHeight, float fTotalTime,
            bool bPlayOnce)
        {
            m_vSrcRect = vSrcRect;
            m_nFrameWidth = nFrameWidth;
            m_nFrameHeight = nFrameHeight;
            m_fTotalTime = fTotalTime;
            m_bPlayOnce = bPlayOnce;
        }

        /// <summary>
        /// Unlike the constructor and the five-argument overload, this form always sets m_bPlayOnce
        /// to false, so sequences built with it loop.
        /// </summary>
        public void Initialize(Rectangle vSrcRect, int nFrameWidth, int nFrameHeight, float fTotalTime)
        {
            m_vSrcRect = vSrcRect;
            m_nFrameWidth = nFrameWidth;
            m_nFrameHeight = nFrameHeight;
            m_fTotalTime = fTotalTime;
            m_bPlayOnce = false;
        }
    }

    public class GameSpriteAnimated : GameSprite
    {
        AnimationSequence [] m_arAnimationSequence; // the sequences of animations
        
        int m_nTotalAnims; // how big is the array             
        int m_nCurrentAnim;

        /// <summary>
        /// returns true if this is the last frame in a sequence
        /// </summary>
        public bool IsLastFrameInSeq()
        {
            // True while the current frame index equals the frame total minus one, for example
            // frame 3 of a four-frame sequence. It stays true for as long as the sequence sits on
            // that frame.
            return (GetCurrentSeq().m_nCurrentFrame == (GetCurrentSeq().m_nTotalFrames - 1));
        }

        public void Initialize (string strSpritePath, AnimInfo [] animInfo, bool bCentered, bool bAddShadow)
        {
            base.Initialize(strSpritePath);
            m_nTotalAnims = animInfo.Length;
            m_arAnimationSequence = new AnimationSequence[m_nTotalAnims];

            int i = 0;
            // instantiate an array of all the animation sequences
            foreach (AnimInfo info in animInfo)
            {
                m_arAnimationSequence[i] = new AnimationSequence();
                m_arAnimationSequence[i].Initialize(
                    info.m_vSrcRect,
                    info.m_nFrameWidth,
                    info.m_nFrameHeight,
                    info.m_fTotalTime,
                    info.m_bPlayOnce);

                if (bCentered)
                {
                    // The origin is the frame centre by integer halves, for example 128 gives 64.
                    // It is set once per entry, so with several sequences the last entry's frame
                    // size wins.
                    vOrigin.X = info.m_nFrameWidth / 2;
                    vOrigin.Y = info.m_nFrameHeight / 2;
                    m_bHasOrigin = true;
                }

                i++;
            }

            m_nCurrentAnim = 0;
            // RcSource starts as the first frame of sequence 0, so a Draw before any Update still
            // has a source rectangle.
            RcSource = m_arAnimationSequence[m_nCurrentAnim].GetCurrentFrame();
            bHasShadow = bAddShadow;
        }

        public override void Update (GameTime gameTime)
        {
            // Only the active sequence advances; the others keep their frame until selected.
            m_arAnimationSequence[m_nCurrentAnim].Step(gameTime);
            base.Update(gameTime);
        }

        public override void Draw (SpriteBatch spriteBatch)
        {
            RcSource = m_arAnimationSequence[m_nCurrentAnim].GetCurrentFrame();
            base.Draw(spriteBatch);
        }

        public void SetAnimTo (int nSeq)
        {
            // nSeq indexes the array built in Initialize, so it must be from 0 to m_nTotalAnims −
            // 1.
            m_nCurrentAnim = nSeq;
        }

        public AnimationSequence GetCurrentSeq ()
        {
            return m_arAnimationSequence[m_nCurrentAnim];
        }

        public int GetCurrentSeqNum()
        {
            return m_nCurrentAnim;
        }
    }
}
