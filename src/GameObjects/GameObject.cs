/*
 * Base game entity holding position, collision rectangle, health, energy, weapon and item
 * inventories, and spawn, death, immunity and hit-flash state. Update counts down the immunity and
 * flash timers and rebuilds the collision rectangle from the current sprite.
 * UpdateForStandardAnims runs the spawn animation, the death animation and the walking animation,
 * and moves the object inside the map bounds. HandleCollision takes damage from the other object
 * and reports kills to that object and to the map. Subclasses change behaviour through the virtual
 * hooks and by setting fields after the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Telbemex.Core;
using Telbemex.Rendering;

namespace Telbemex.GameObjects
{
    public class GameObject
    {
        public Vector2 m_vPosition;

        public GameSpriteAnimated m_GameSpriteAnimated;
        public GameSpriteAnimated m_SpawningAnimation;
        public GameSprite m_GameSprite;

        public float m_fSpeed;

        /// <summary>
        /// Rebuilt from the position and the sprite size on every Update. Collision tests read it,
        /// so between updates it may lag behind the position.
        /// </summary>
        public Rectangle m_colRect;

        public bool m_bMoving, m_bImmune, m_bAvoidSpecialDamage;
        public Vector2 m_vDirection,
						m_vDirectionFacing;

        /// <summary>
        /// Vector from this object to the last object that hit it, set in HandleCollision.
        /// </summary>
        public Vector2 m_vCollidedOffset;

        public GameMap m_Map;
        public int m_nTeam;
        /// <summary>
        /// Final state. Dying is the in-between state while any death animation plays.
        /// </summary>
        public bool m_bDead;

        public List<Weapon> m_lstWeapons;
        public List<GameItem> m_lstItems;
        /// <summary>
        /// Indexes into the weapon and item lists, kept in step with m_wCurrentWeapon and
        /// m_iCurrentItem by the Add and Next methods.
        /// </summary>
        private int m_nCurrentWeapon, m_nCurrentItem;

        public Weapon m_wCurrentWeapon;
        public GameItem m_iCurrentItem;
        public int m_nHealth, m_nMaxHealth;
        public int m_nEnergy, m_nMaxEnergy;

        /// <summary>
        /// Damage this object deals when another object handles a collision with it; it is read
        /// through gOther, not used on itself.
        /// </summary>
        public int m_nDamageDone, m_nValue;

        public SoundFXPlayer sndDeath;
        public SoundFXPlayer sndSpawn;

        public bool m_bCanDropPowerup;
        public bool m_bDoDefaultAnimBehaviour;

        public bool m_bHasDeathAnim;
        public bool m_bDying;
        /// <summary>
        /// Seconds to hold the last death frame before the object is marked dead. At 0 the object
        /// is marked dead as soon as that frame is reached.
        /// </summary>
        public float m_fDeathDelay;

        public bool m_bSpawning;

        /// <summary>
        /// Counts down only while m_bImmune is set; immunity is cleared on the first Update after
        /// it drops below zero.
        /// </summary>
        public float m_fImmuneTimer;
        public bool m_bIsBoss;

        /// <summary>
        /// Hit-flash countdown in seconds. Draw tints the sprite while it is positive.
        /// </summary>
        public float m_fFlashTime;
        public bool m_bDontFlash;

        public GameObject( )
        {
            m_fSpeed = 0.0f ;
            m_bMoving = false;
            m_vDirection = new Vector2( 0, 0 );
            m_vPosition = new Vector2( 0, 0 );
            m_vDirectionFacing = new Vector2( 0, 0 );
            m_nTeam = 0;
            m_bDead = false;
            m_colRect = new Rectangle( );

            m_lstWeapons = new List<Weapon>( );
            m_lstItems = new List<GameItem>( );
            m_nCurrentWeapon = 0;

            m_nHealth = 100;
            m_nMaxHealth = m_nHealth;
            m_nEnergy = 0;
            // With a maximum energy of 0, AddEnergy clamps every gain to 0 until a subclass raises
            // m_nMaxEnergy.
            m_nMaxEnergy = 0;

            m_nDamageDone = 1;

            m_nValue = 1;

            m_bCanDropPowerup = false;
            m_bHasDeathAnim = false;
            m_fDeathDelay = 0.0f;

            m_bSpawning = false;

            m_fImmuneTimer = 0.0f;
        }

        /// <summary>
        /// A zero direction makes UpdateForStandardAnims stop the walking sequence and skip
        /// movement.
        /// </summary>
        public virtual void ResetDirection( )
        {
            m_vDirection.X = 0;
            m_vDirection.Y = 0;
        }
        /// <summary>
        /// Example: MakeImmune(1.0f) blocks health loss in AddHealth for about one second. The
        /// timer has to go negative, which takes one more Update, before the immunity ends.
        /// </summary>
        public void MakeImmune( float fTime )
        {
            m_fImmuneTimer = fTime;
            m_bImmune = true;
        }
        /// <summary>
        /// Sprites get the start position and the walking layer. Any spawn sound plays here, so it
        /// plays once for each call.
        /// </summary>
        public virtual void Initialize( Vector2 vInitialPos, GameMap theMap )
        {
            m_vPosition = vInitialPos;
            m_Map = theMap;

            if( sndSpawn != null )
                sndSpawn.PlaySound( );

            if( m_GameSpriteAnimated != null )
            {
                m_GameSpriteAnimated.vPosition = m_vPosition;
                m_GameSpriteAnimated.fLayer = GameConstants.fWalkingLayer;
            }
            if( m_GameSprite != null )
            {
                m_GameSprite.vPosition = m_vPosition;
                m_GameSprite.fLayer = GameConstants.fWalkingLayer;
            }


        }
        /// <summary>
        /// The ref parameter lets a caller keep one shared player, created on first use and handed
        /// to each later object. The object keeps a reference to it for Initialize.
        /// </summary>
        public static void InitSpawnSFXPlayer( ref SoundFXPlayer sfx, string strPath, bool bStopToPlay, GameObject gObj )
        {
            if( sfx == null )
                sfx = new SoundFXPlayer( strPath, bStopToPlay, 2 );

            gObj.sndSpawn = sfx;

        }
        public static void InitDeathSFXPlayer( ref SoundFXPlayer sfx, string strPath, bool bStopToPlay, GameObject gObj )
        {
            if( sfx == null )
                sfx = new SoundFXPlayer( strPath, bStopToPlay, 2 );

            gObj.sndDeath = sfx;
        }
        /// <summary>
        /// Weapons are unique by ammo type. If a weapon with the same ammo type is already in the
        /// list, the new one is dropped and not selected, even when bSelect is true.
        /// </summary>
        public void AddWeapon( Weapon newWeapon, bool bSelect )
        {
            foreach( Weapon r in m_lstWeapons )
            {
                if( r.m_atAmmoType == newWeapon.m_atAmmoType )
                    return;
            }

            m_lstWeapons.Add( newWeapon );

            if( bSelect )
            {
                m_wCurrentWeapon = newWeapon;
                m_nCurrentWeapon = m_lstWeapons.Count - 1;
            }
        }
        /// <summary>
        /// Steps to the next weapon and wraps from the last back to the first. The list must hold
        /// at least one weapon, because it indexes without checking.
        /// </summary>
        public void NextWeapon( )
        {
            m_nCurrentWeapon++;

            if( m_nCurrentWeapon >= m_lstWeapons.Count )
                m_nCurrentWeapon = 0;

            m_wCurrentWeapon = m_lstWeapons[m_nCurrentWeapon];
        }
        /// <summary>
        /// Items are unique by item type, as weapons are by ammo type. Until one is added with
        /// bSelect, m_iCurrentItem stays null and UseCurrentItem does nothing.
        /// </summary>
        public void AddItem( GameItem newItem, bool bSelect )
        {
            foreach( GameItem r in m_lstItems )
            {
                if( r.m_nItemType == newItem.m_nItemType )
                    return;
            }

            m_lstItems.Add( newItem );

            if( bSelect )
            {
                m_iCurrentItem = newItem;
                m_nCurrentItem = m_lstItems.Count - 1;
            }
        }
        public void NextItem( )
        {
            if( m_lstItems.Count == 0 )
                return;

            m_nCurrentItem++;

            if( m_nCurrentItem >= m_lstItems.Count )
                m_nCurrentItem = 0;

            m_iCurrentItem = m_lstItems[m_nCurrentItem];
        }
        /// <summary>
        /// Energy is checked before the spawn but charged only after a successful spawn. An item
        /// still in cooldown therefore costs nothing.
        /// </summary>
        public void UseCurrentItem( )
        {
            if( m_iCurrentItem == null )
                return;

            // Example: with energy 10 and a cost of 10 the item is refused; with energy 11 it
            // spawns and leaves 1.
            if( m_nEnergy <= m_iCurrentItem.m_nItemEnergyCost )
                return;

            if( m_iCurrentItem.SpawnItem( m_vPosition, m_Map, m_nTeam, this ) == true )
                m_nEnergy -= m_iCurrentItem.m_nItemEnergyCost;
        }
        /// <summary>
        /// Per-frame animation driver for subclasses that use the standard sprite layout. While
        /// spawning, only the spawn animation advances; the object neither walks nor moves. Dying
        /// takes priority over walking. m_GameSpriteAnimated must be set, because it is used on
        /// every path.
        /// </summary>
        public virtual void UpdateForStandardAnims( GameTime gameTime )
        {
            //Spawning?
            if( m_bSpawning == true )
            {
                // Reaching the last frame clears spawning, but that frame still gets this update,
                // so walking starts on the next call.
                if( m_SpawningAnimation.GetCurrentSeq( ).m_nCurrentFrame == m_SpawningAnimation.GetCurrentSeq( ).m_nTotalFrames - 1 )
                    m_bSpawning = false;

                m_SpawningAnimation.VPosition = m_vPosition;
                m_SpawningAnimation.Update( gameTime );
            }

            //Dying?
            if( m_bDying == true )
            {
                if( m_bHasDeathAnim == true )
                {
                    // Forcing the DEAD sequence each frame keeps walking logic from switching it
                    // back while the object dies.
                    m_GameSpriteAnimated.SetAnimTo( (int)GameConstants.ANIM_POSITIONS.DEAD );
                    m_bMoving = false;

                    if( m_GameSpriteAnimated.GetCurrentSeq( ).m_nCurrentFrame == m_GameSpriteAnimated.GetCurrentSeq( ).m_nTotalFrames - 1 )
                    {
                        m_GameSpriteAnimated.GetCurrentSeq( ).Stop( );
                        // With the default delay of 0, the first pass on the last frame rewinds
                        // the sequence, sets the delay to 1 and marks the object dead. A subclass
                        // that sets a positive delay holds the stopped last frame until the delay
                        // counts below zero.
                        if( m_fDeathDelay <= 0.0f )
                        {
                            m_GameSpriteAnimated.GetCurrentSeq( ).m_nCurrentFrame = 0;
                            m_GameSpriteAnimated.GetCurrentSeq( ).Play( );
                            m_fDeathDelay = 1.0f;
                            m_bDead = true;
                        }

                        m_fDeathDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                    }
                }
                else
                {
                    m_bDead = true;
                }
            }
            else if( m_bSpawning == false )
            {
                //Default Walking Anims
                if( m_vDirection.Length( ) != 0.0f )
                    m_vDirection.Normalize( );

                // Any move with a horizontal part picks the right or left sequence; down and up are
                // used only for purely vertical moves.
                if( m_vDirection.X > 0.0f && ( m_vDirection.Y > 0.0f || m_vDirection.Y < 0.0f ) )
                {
                    m_GameSpriteAnimated.SetAnimTo( (int)GameConstants.ANIM_POSITIONS.WALKING_RIGHT );
                }
                else if( m_vDirection.X < 0.0f && ( m_vDirection.Y > 0.0f || m_vDirection.Y < 0.0f ) )
                {
                    m_GameSpriteAnimated.SetAnimTo( (int)GameConstants.ANIM_POSITIONS.WALKING_LEFT );
                }
                else if( ( m_vDirection.X > 0.0f ) )
                {
                    m_GameSpriteAnimated.SetAnimTo( (int)GameConstants.ANIM_POSITIONS.WALKING_RIGHT );
                }
                else if( ( m_vDirection.X < 0.0f ) )
                {
                    m_GameSpriteAnimated.SetAnimTo( (int)GameConstants.ANIM_POSITIONS.WALKING_LEFT );
                }
                else if( ( m_vDirection.Y > 0.0f ) )
                {
                    m_GameSpriteAnimated.SetAnimTo( (int)GameConstants.ANIM_POSITIONS.WALKING_DOWN );
                }
                else if( ( m_vDirection.Y < 0.0f ) )
                {
                    m_GameSpriteAnimated.SetAnimTo( (int)GameConstants.ANIM_POSITIONS.WALKING_UP );
                }


                if( m_vDirection.Length( ) == 0.0f )
                {
                    m_GameSpriteAnimated.GetCurrentSeq( ).Stop( );
                    m_bMoving = false;
                }
                else
                {
                    m_GameSpriteAnimated.GetCurrentSeq( ).Play( );
                    m_bMoving = true;
                }

                // The direction was normalized above, so m_fSpeed is the distance moved per
                // update. Example: speed 2 with a direction of (1,1) moves about 1.41 on each
                // axis. The shared GameConstants.vTemp is used as scratch space.
                GameConstants.vTemp.X = m_vPosition.X + ( m_vDirection.X * m_fSpeed );
                GameConstants.vTemp.Y = m_vPosition.Y + ( m_vDirection.Y * m_fSpeed );
                // Only the new position point is tested against the map bounds. A move that would
                // leave them is dropped whole, and there is no sliding along the edge.
                if( m_Map.m_mapBounds.Contains( (int)( GameConstants.vTemp.X ), (int)( GameConstants.vTemp.Y ) ) == true )
                {
                    m_vPosition = GameConstants.vTemp;
                }
            }

            // The sprite follows the position on every path, including while dying.
            m_GameSpriteAnimated.VPosition = m_vPosition;
            m_GameSpriteAnimated.Update( gameTime );
        }
        /// <summary>
        /// Per-frame base update: immunity and flash timers, the dead flag for objects with no
        /// death animation, and the collision rectangle. The sprite is advanced here only when
        /// m_bDoDefaultAnimBehaviour is set.
        /// </summary>
        public virtual void Update( GameTime gameTime )
        {
            //Immune check
            if( m_fImmuneTimer < 0 )
                m_bImmune = false;
            else if( m_bImmune == true )
                m_fImmuneTimer -= (float)( gameTime.ElapsedGameTime.TotalSeconds );

            // Objects without a death animation go straight from dying to dead, even if
            // UpdateForStandardAnims never runs.
            if( m_bDying == true && m_bHasDeathAnim == false )
                m_bDead = true;

            //Update the col rect...
            m_colRect.X = (int)( m_vPosition.X );
            m_colRect.Y = (int)( m_vPosition.Y );

            // Size comes from the current source frame. The animated sprite wins when both sprites
            // exist.
            if( m_GameSpriteAnimated != null )
            {
                m_colRect.Width = m_GameSpriteAnimated.RcSource.Width;
                m_colRect.Height = m_GameSpriteAnimated.RcSource.Height;
            }
            else if( m_GameSprite != null )
            {
                m_colRect.Width = m_GameSprite.RcSource.Width;
                m_colRect.Height = m_GameSprite.RcSource.Height;
            }

            // A sprite with an origin is drawn centred on the position, so the rectangle is
            // shifted by half its size. Example: position (100,50) with a 32x32 frame gives a
            // rectangle at (84,34).
            if( ( m_GameSpriteAnimated != null ) && m_GameSpriteAnimated.m_bHasOrigin )
            {
                m_colRect.X -= ( m_GameSpriteAnimated.RcSource.Width / 2 );
                m_colRect.Y -= ( m_GameSpriteAnimated.RcSource.Height / 2 );
            }
            else if( ( m_GameSpriteAnimated == null ) && ( m_GameSprite != null ) && m_GameSprite.m_bHasOrigin )
            {
                m_colRect.X -= ( m_GameSprite.RcSource.Width / 2 );
                m_colRect.Y -= ( m_GameSprite.RcSource.Height / 2 );
            }

            if( m_bDoDefaultAnimBehaviour == true )
            {
                m_GameSpriteAnimated.VPosition = m_vPosition;
                m_GameSpriteAnimated.Update( gameTime );
            }

            // The timer may end slightly negative; Draw and HandleCollision only test whether it
            // is positive.
            if( m_fFlashTime > 0.0f )
                m_fFlashTime -= (float)( gameTime.ElapsedGameTime.TotalSeconds );
        }
        /// <summary>
        /// While spawning, only the spawn animation is drawn. Otherwise only the animated sprite is
        /// drawn; m_GameSprite is never drawn here.
        /// </summary>
        public virtual void Draw( GameTime gameTime, SpriteBatch spriteBatch )
        {
            if( m_bSpawning == true )
            {
                m_SpawningAnimation.Draw( spriteBatch );
            }
            else
            {
                if( m_GameSpriteAnimated != null )
                {
                    // The colour is saved and restored around the draw so the flash tint never
                    // stays on the sprite.
                    Color rgbaOriginal = m_GameSpriteAnimated.rgbaColor;

                    if( m_fFlashTime > 0.0f )
                    {
                        // The flash starts at 0.25 seconds: IndianRed for the first half, then
                        // Khaki until it runs out.
                        if( m_fFlashTime > 0.125f )
                            m_GameSpriteAnimated.rgbaColor = Color.IndianRed;
                        else
                            m_GameSpriteAnimated.rgbaColor = Color.Khaki;
                    }

                    m_GameSpriteAnimated.Draw( spriteBatch );
                    m_GameSpriteAnimated.rgbaColor = rgbaOriginal;
                }
            }
        }
        /// <summary>
        /// Only this object's state blocks a collision; the other object may be spawning or dying
        /// and still count.
        /// </summary>
        public virtual bool IsColliding( GameObject gOther )
        {
            if( m_bSpawning == true || m_bDying == true || m_bDead == true )
                return false;

            bool bCol = false;
            bCol = m_colRect.Intersects( gOther.m_colRect );

            if( !bCol )
                bCol = m_colRect.Contains( gOther.m_colRect );

            return bCol;
        }
        public virtual bool IsColliding( Rectangle rcOther )
        {
            if( m_bSpawning == true || m_bDying == true || m_bDead == true )
                return false;

            bool bCol = false;
            bCol = m_colRect.Intersects( rcOther );

            if( !bCol )
                bCol = m_colRect.Contains( rcOther );

            return bCol;
        }

        /// <summary>
        /// Applies the other object's damage to this one, scaled by this object's modifier hook. It
        /// then reports either a kill, to the other object and to the map, or damage, to the other
        /// object only.
        /// </summary>
        public virtual void HandleCollision( GameObject gOther )
        {
            if( m_bSpawning == true || gOther.m_bSpawning == true )
                return;

            // Objects with m_bAvoidSpecialDamage ignore hits from objects that are themselves
            // immune.
            if( m_bAvoidSpecialDamage == true && gOther.m_bImmune == true )
                return;

            // Example: the other object deals 5 and ComputeSpecialDamageModifier returns 2, so -10
            // is applied.
            int nToApply = -( gOther.m_nDamageDone * ComputeSpecialDamageModifier( gOther ) );

            // The flash starts here, before AddHealth, so an immune object still flashes when hit.
            // A flash already running is not restarted.
            if( nToApply < 0 && m_fFlashTime <= 0.0f && m_bDontFlash == false )
                m_fFlashTime = 0.25f;

            AddHealth( nToApply );

            m_vCollidedOffset = ( gOther.m_vPosition - m_vPosition );

            // The kill path runs only on the change into dying, so the death sound and the kill
            // events fire once. Every other case reports damage.
            if( m_nHealth <= 0 && !m_bDying )
            {
                m_bDying = true;

                if( sndDeath != null )
                    sndDeath.PlaySound( );

                gOther.NotifyOfEvent( GameConstants.ENTITY_EVENT.KILLED_ENTITY, this );
                m_Map.HandleEntityEvent( GameConstants.ENTITY_EVENT.KILLED_ENTITY, this );
            }
            else
            {
                gOther.NotifyOfEvent( GameConstants.ENTITY_EVENT.DAMAGED_ENTITY, this );
            }
        }
        public virtual void NotifyOfEvent( GameConstants.ENTITY_EVENT eEvent, GameObject sender )
        {
            return;
        }
        /// <summary>
        /// The amount is added as given, so damage must be passed as a negative number, for example
        /// -3. Unlike HandleCollision, no flash, sound or modifier is applied.
        /// </summary>
        public void ApplyEffectDamage( int nDamageAmt, GameObject gDmgr )
        {
            AddHealth( nDamageAmt );

            // As in HandleCollision, exactly zero health is death too.
            if( m_nHealth <= 0 && m_bDying == false && m_bDead == false )
            {
                m_bDying = true;
                gDmgr.NotifyOfEvent( GameConstants.ENTITY_EVENT.KILLED_ENTITY, this );
                m_Map.HandleEntityEvent( GameConstants.ENTITY_EVENT.KILLED_ENTITY, this );
            }
            else
            {
                gDmgr.NotifyOfEvent( GameConstants.ENTITY_EVENT.DAMAGED_ENTITY, this );
            }
        }
        /// <summary>
        /// Health is clamped only at the top. Damage can take it below zero, and immunity blocks
        /// only negative amounts.
        /// </summary>
        public void AddHealth( int nIncAmt )
        {
            //Dont allow health to be added when obj is dead or dying
            if( m_bDead == true || m_bDying == true )
                return;

            if( m_bImmune == true && nIncAmt < 0 )
                return;

            m_nHealth += nIncAmt;

            if( m_nHealth > m_nMaxHealth )
                m_nHealth = m_nMaxHealth;
        }
        /// <summary>
        /// Energy is clamped to the range 0 to m_nMaxEnergy. The upper clamp runs first, so a
        /// negative maximum would still end at 0.
        /// </summary>
        public void AddEnergy( int nIncAmt )
        {
            if( m_bDead == true || m_bDying == true )
                return;

            m_nEnergy += nIncAmt;

            if( m_nEnergy > m_nMaxEnergy )
                m_nEnergy = m_nMaxEnergy;

            if( m_nEnergy < 0 )
                m_nEnergy = 0;
        }
        /// <summary>
        /// Builds a one-sequence animation from a width by height sheet, cut into framesizex by
        /// framesizey frames played over flength. Setting the spawning flag suppresses collisions,
        /// walking and normal drawing until the last frame is reached.
        /// </summary>
        public virtual void AddSpawning( string strPath, int width, int height, int framesizex, int framesizey, float flength )
        {
            m_SpawningAnimation = new GameSpriteAnimated( );

            AnimInfo[] ai = new AnimInfo[1];
            ai[0].Initialize( new Rectangle( 0, 0, width, height ), framesizex, framesizey, flength );
            m_SpawningAnimation.Initialize( strPath, ai, true, true );

            m_bSpawning = true;
        }
        /// <summary>
        /// Called on the object being hit, with the attacker, to multiply the attacker's damage;
        /// the default leaves it unchanged.
        /// </summary>
        public virtual int ComputeSpecialDamageModifier( GameObject gObj )
        {
            return 1;
        }
        /// <summary>
        /// Pass-through defaults that subclasses can override to change firing rate, bullets per
        /// shot and ammo use.
        /// </summary>
        public virtual float GetFiringRate( float fCurrentFireRate )
        {
            return fCurrentFireRate;
        }

        public virtual int BulletCount( )
        {
            return 1;
        }
        public virtual int GetAmmoUsed( int nAmmoUsed )
        {
            return nAmmoUsed;
        }
    }
}
