/*
 * Declares an empty Princess class whose parameterless constructor does nothing and which has no
 * other members.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Telbemex.Rendering;
using Telbemex.GameObjects.Weapons;
using Telbemex.GameObjects.Weapons.Bullets;
using Telbemex.GameObjects.Hero;

namespace Telbemex.GameObjects.Hero
{
    class Princess
    {
        public Princess()
        {
            
        }
    }
}
