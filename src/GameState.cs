/*
 * Abstract base for each game screen: a subclass is built with its fixed GAME_STATE kind and
 * implements Initialize, Run, Draw and Shutdown. When a screen is finished it sets IsDone and puts
 * a tag in TransitionParams. The GetNextState delegate turns such a string into the next GameState
 * object.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Telbemex
{
	public abstract class GameState
	{
		public enum GAME_STATE
		{
			GS_SPLASH, //splash screen
			GS_MENU,
			GS_IGMENU,
			GS_GAME,
			GS_OPTIONS,
			GS_CHAPTER_SELECT,
			GS_EXIT,
		}
		/// <summary>
		/// Maps a transition string, such as a button tag stored in TransitionParams, to the
		/// GameState object that should run next.
		/// </summary>
		public delegate GameState GetNextState(string strTransParams);
		private GAME_STATE gsCurrent;
		private bool bIsDone;
		private TelbemexGameClass theGame;
		private string transitionParams; //where to go next or what to do next
			
		public string TransitionParams
		{
			get
			{
				return transitionParams;
			}
			set
			{
				transitionParams = value;
			}
		}
		/// <summary>
		/// Input to a state when it starts, as opposed to TransitionParams, which is output for the
		/// next step.
		/// </summary>
		public string strIncomingParams; //any params you need when you start the state
		public GetNextState TransitionToNextState;
		public bool IsDone
		{
			get
			{
				return bIsDone;
			}
			set
			{
				bIsDone = value;
			}
		}
		public GAME_STATE GsCurrentState
		{
			get
			{
				return gsCurrent;
			}
			// Only the constructor sets gsCurrent, so values assigned through this property are
			// dropped.
			set
			{
			}
		}
		public TelbemexGameClass TheGame
		{
			set
			{
				theGame = value;
			}
			get
			{
				return theGame;
			}
		}
		public GameState(GAME_STATE gameState)
		{
			gsCurrent = gameState;
		}
		public abstract void Initialize();
		public abstract void Run(GameTime gameTime);
		public abstract void Draw(GameTime gameTime);
		public abstract void Shutdown();
	}
}
