/*
 * Collectible objects that apply an effect to whoever picks them up. Each subclass builds its own
 * sprite and stats in InitializePowerup, which the base constructor calls. PlusOne moves toward
 * the map's hero every update, gives the collector an ability point and removes itself by marking
 * itself dead.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Telbemex.Core;
using Telbemex.Rendering;

namespace Telbemex.GameObjects.Powerups
{
	public abstract class Powerup : GameObject
	{
		/// <summary>
		/// InitializePowerup runs from the base constructor, before any subclass constructor body
		/// runs.
		/// </summary>
		public Powerup( Vector2 vInitialPos, GameMap theMap )
		{
            InitializePowerup( vInitialPos, theMap );
		}

		//Init method
		public abstract void InitializePowerup( Vector2 vInitialPos, GameMap theMap );

		public abstract void ApplyPowerupEffect( GameObject gObj );

	}

	class PlusOne : Powerup
	{
		/// <summary>
		/// Static and created again by every new PlusOne, so all instances share the most recently
		/// created player.
		/// </summary>
		public static SoundFXPlayer sfxUsed;
		public PlusOne( Vector2 vInitialPos, GameMap theMap )
            : base( vInitialPos, theMap )
		{
			
		}

		public override void InitializePowerup( Vector2 vInitialPos, GameMap theMap )
		{
            AnimInfo[] ai = new AnimInfo[1];
            // An 80 by 16 sheet of 16 by 16 frames gives five frames.
            ai[0].Initialize( new Rectangle( 0, 0, 80, 16 ), 16, 16, 1.0f );
            m_GameSpriteAnimated = new GameSpriteAnimated( );
            m_GameSpriteAnimated.Initialize( GameConstants.PlusOneSheet, ai, false, false );

            m_fSpeed = 0.4f;
            m_bMoving = true;
            // Zero health and damage mean PlusOne is treated as a pickup, not a fighter.
            m_nHealth = 0;
            m_nValue = 0;
            m_nDamageDone = 0;

            m_bDoDefaultAnimBehaviour = true;

            sfxUsed = new SoundFXPlayer(GameConstants.sndAbilityPoint, false,1);
            base.Initialize( vInitialPos, theMap);
            // Set after base.Initialize because that call resets the layer to the walking layer.
            m_GameSpriteAnimated.fLayer = GameConstants.fPowerupLayer;

		}
		
		public override void Update( GameTime gameTime )
		{
			
			// Moves 0.4 units per update straight toward the hero's current position.
			m_vDirection = ( m_Map.m_mHero.m_vPosition - m_vPosition );
			m_vDirection.Normalize( );
			m_vPosition += m_vDirection * m_fSpeed ;

			base.Update( gameTime );
		}
		
		public override void ApplyPowerupEffect( GameObject gObj )
		{
			// The cast throws unless the collector is a TelbemexCharacter.
			TelbemexCharacter hero = (TelbemexCharacter) gObj;
            hero.m_abilities.GivePoint( );
            sfxUsed.PlaySound();
            m_bDead = true;
		}
	}

}
