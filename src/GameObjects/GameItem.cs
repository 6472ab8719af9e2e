/*
 * Gives a character a usable item type with an icon and an energy cost, and spawns that item's
 * object into the map when asked. GameObject.UseCurrentItem calls SpawnItem and takes the energy
 * only when SpawnItem returns true. Acid spills and bots share a time-based cooldown read from
 * Program.theGame.fCurrentTime. Land mines have no cooldown check.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Telbemex.Rendering;

namespace Telbemex.GameObjects
{
    public class GameItem
    {
        /// <summary>
        /// Energy taken from the user after each successful spawn. The user's energy must be
        /// strictly greater than this value before a spawn is tried.
        /// </summary>
        public int m_nItemEnergyCost;
        public GameConstants.ITEM_TYPES m_nItemType;

        public GameSprite m_wpIcon;

        /// <summary>
        /// Game time of the last acid spill or bot spawn. It starts at 0, so a spawn only succeeds
        /// once the current time is more than the cooldown.
        /// </summary>
        public float m_fLastSpawnTime;
        public float m_fCooldownTime;

        public GameItem( GameConstants.ITEM_TYPES type, string strIconPath, int nEnergyCost )
        {
            m_nItemEnergyCost = nEnergyCost;

            m_nItemType = type;

            m_wpIcon = new GameSprite( );
            m_wpIcon.Initialize( strIconPath );

            // Only acid spills and bots get a cooldown here; any other type keeps the default of
            // 0.
            if( m_nItemType == GameConstants.ITEM_TYPES.AcidSpill )
                m_fCooldownTime = 0.2f;
            
            if (m_nItemType == GameConstants.ITEM_TYPES.Bots)
                m_fCooldownTime = 0.2f;
        }

        /// <summary>
        /// Returns true only when an object was added to the map, and the caller uses that result
        /// to charge energy. An item type with no branch, or an item still in cooldown, adds
        /// nothing and returns false.
        /// </summary>
        public bool SpawnItem( Vector2 vPosition, GameMap map, int nTeam, GameObject mOwner )
        {
            if( m_nItemType == GameConstants.ITEM_TYPES.LandMines )
            {
                map.AddObject( new Items.LandMine( vPosition, map, nTeam, mOwner ) );
                return true ;
            }
            else if( m_nItemType == GameConstants.ITEM_TYPES.AcidSpill )
            {
                // With a 0.2 cooldown, a spawn at 10.0 blocks the next one until after 10.2.
                if( Program.theGame.fCurrentTime - m_fLastSpawnTime > m_fCooldownTime )
                {
                    m_fLastSpawnTime = Program.theGame.fCurrentTime;

                    map.AddObject( new Items.AcidSpill( vPosition, map, nTeam, mOwner ) );
                    return true ;
                }
            }
            else if( m_nItemType == GameConstants.ITEM_TYPES.Bots )
            {
                if( Program.theGame.fCurrentTime - m_fLastSpawnTime > m_fCooldownTime )
                {
                    m_fLastSpawnTime = Program.theGame.fCurrentTime;

                    // Bots take only the position and map; the team and owner are not passed on.
                    map.AddObject( new Bots( vPosition, map ) );
                    return true ;
                }
            }

            return false ;
        }
    }
}
