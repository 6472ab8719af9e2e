using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Telbemex.GameObjects;
namespace Telbemex.Core
{
	/// <summary>
	/// Logic for the base timeline class
	/// </summary>
	public abstract class TimeLineObject
	{
		#region Protected Instance Vars


		#endregion

		#region Private Instance Vars
		private bool m_IsComplete;		//Is this game level complete and ready to transition
		private bool m_PauseGame;		//Should we pause the game when this level comes up.
		#endregion
		#region Public Instance Vars
		public bool m_bExitGame;		//Should we exit the game from this timeline object
		#endregion

		#region Accessor Methods
		public bool PauseGame
		{
			get
			{
				return m_PauseGame;
			}
			set
			{
				m_PauseGame = value;
			}
		}
		public bool IsComplete
		{
			get
			{
				return m_IsComplete;
			}
			set
			{
				// Setting true only sticks when CompleteCheck agrees, and CompleteCheck may have
				// side effects, so each assignment of true counts as one check.
				if (value)
				{
					if (CompleteCheck())
					{
						m_IsComplete = true;		//can you go to the next level?
					}
					else
					{
						m_IsComplete = false;
					}
				}
				else
				{
					m_IsComplete = false;
				}
			}
		}
		#endregion

		#region Constructors
		public TimeLineObject()
		{
			m_IsComplete = false;
		}
		#endregion

		#region External Logic Methods
		/// <summary>
		/// Default has no delay, so a level that does not override it completes as soon as
		/// IsComplete is set true.
		/// </summary>
		public virtual bool CompleteCheck()
		{
			return true;
		}
		public virtual void Initialize()
		{

		}
		public virtual void Update(GameTime gameTime)
		{
		}
		/// <summary>
		/// Every timeline object must react to entity events such as kills, since wave and enemy
		/// counts depend on them.
		/// </summary>
		public abstract void HandleEntityEvent(GameConstants.ENTITY_EVENT eEvent, GameObject gObj);
		public virtual void Draw(SpriteBatch spBatch, GameTime gameTime)
		{

		}
		public virtual void Destroy()
		{

		}
		#endregion
	}
}
