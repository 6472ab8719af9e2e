/*
 * Contract for objects that receive entity events, each paired with the game object it concerns.
 */
using Telbemex.Levels;
using Telbemex.GameObjects;
using Telbemex.GameObjects.Effects;

namespace Telbemex.Event
{
    public interface IGameEventListener
    {
        void HandleEntityEvent(GameConstants.ENTITY_EVENT eEvent, GameObject gObj);
    }
}
