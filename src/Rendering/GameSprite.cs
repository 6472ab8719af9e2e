/*
 * Draws one texture through a SpriteBatch with position, rotation, origin, scale, tint and layer
 * depth, optionally preceded by a flattened dark shadow. Initialize loads the texture from the
 * game's content manager and sets the source rectangle to the whole image; the parameterless
 * constructor skips this, so such a sprite draws nothing until Initialize runs. Destroy drops the
 * texture, after which Draw does nothing again.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Telbemex.Rendering
{
    public class GameSprite
    {
        #region member variables
        /// <summary>
        /// Member variables
        /// </summary>
        public Texture2D sprite;
        public Vector2 vPosition;
        private float fRotation;
        private Rectangle rcSource;
        public float fLayer;
        public Vector2 vOrigin;
        public bool m_bHasOrigin;
        public bool m_bUseSpecialShadowPos;
        /// <summary>
        /// When m_bUseSpecialShadowPos is set, the shadow is placed from this point instead of
        /// vPosition.
        /// </summary>
        public Vector2 m_vSpecialShadowPos;
        private float fScale;
        public bool bHasShadow;
        public Color rgbaColor;

        #endregion

        #region Accessor methods/ properties
        public float Scale
        {
            get { return fScale; }
            set { fScale = value; }
        }

        public Rectangle RcSource
        {
            get { return rcSource; }
            set { rcSource = value; }
        }

        public Texture2D Sprite
        {
            get { return sprite; }
            set { sprite = value; }
        }

        public float FRotation
        {
            get { return fRotation; }
            set { fRotation = value; }
        }

        public Vector2 VPosition
        {
            get { return vPosition; }
            set { vPosition = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// An empty constructor needed
        /// </summary>
        /// 
        public GameSprite()
        {

        }

        public GameSprite(string strSpritePath)
        {
            Initialize(strSpritePath);
            m_vSpecialShadowPos = new Vector2();
        }
        #endregion

        #region Other member methods
        public virtual void Initialize(string strSpritePath)
        {
            //Load the texture from the file
            sprite = Program.theGame.Content.Load<Texture2D>(strSpritePath);

            //Define the rectangle we need to make up our sub image
            rcSource = new Rectangle(0, 0, sprite.Width, sprite.Height);
            // White draws the texture untinted, and its alpha also picks the shadow strength in
            // Draw.
            rgbaColor = Color.White;

            // A zero origin anchors position and rotation at the source rectangle's top-left
            // corner.
            vOrigin = new Vector2(0, 0);
            fScale = 1.0f;
            fLayer = 0.0f;
        }

        public virtual void Update(GameTime gameTime)
        {

        }

        /// <summary>
        /// Calls spriteBatch.Draw
        /// </summary>
        /// <param name="spriteBatch"></param>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            // A sprite that was never initialized, or was destroyed, is skipped entirely.
            if (sprite != null)
            {
                if (bHasShadow)
                {
                    Color crShadowColor = Color.Black;
                    crShadowColor.A = 100;

                    // A mostly transparent sprite, with alpha under 200, gets a fainter shadow:
                    // alpha 25 instead of 100.
                    if (rgbaColor.A < 200)
                        crShadowColor.A = 25;

                    // The shadow is the source image squashed into a rectangle 4 pixels right and
                    // a quarter of its height down, three quarters as wide and half as high; a
                    // 32x32 image at (10,20) gives (14,28,24,16). It is sized from the source
                    // rectangle, so fScale does not change it.
                    Rectangle rcDest;
                    if (m_bUseSpecialShadowPos)
                        rcDest = new Rectangle((int)m_vSpecialShadowPos.X + 4, (int)(m_vSpecialShadowPos.Y + rcSource.Height * 0.25f), (int)(rcSource.Width * 0.75), rcSource.Height / 2);
                    else
                        rcDest = new Rectangle((int)vPosition.X + 4, (int)(vPosition.Y + rcSource.Height * 0.25f), (int)(rcSource.Width * 0.75), rcSource.Height / 2);

                    // Drawn before the sprite and at layer depth 1, the far end of the 0 to 1
                    // depth range.
                    spriteBatch.Draw(sprite, rcDest, rcSource, crShadowColor, fRotation, vOrigin, SpriteEffects.None, 1);

                   
                }
                spriteBatch.Draw(sprite, vPosition, rcSource, rgbaColor, fRotation, vOrigin, fScale, SpriteEffects.None, fLayer);
            }
        }

        public virtual void Destroy()
        {
            // The texture comes from the shared content manager, so other sprites using the same
            // asset may hold this same texture object: only this sprite lets go of it.
            sprite = null;
        }
        #endregion
    }
}
