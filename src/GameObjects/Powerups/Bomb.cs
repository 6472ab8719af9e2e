/*
 * Bomb pickup that damages up to fourteen living non-bullet objects on other teams than the picker
 * and spawns an explosion at each one. It then rewards the picker with energy and score and
 * removes itself. InitializePowerup sets up a static single-animation sprite before
 * base.Initialize and sets the draw layer after it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Telbemex.Rendering;
using Telbemex.GameObjects.Effects;

namespace Telbemex.GameObjects.Powerups
{
    class Bomb : Powerup
    {
        public Bomb(Vector2 vInitialPos, GameMap theMap)
            : base(vInitialPos, theMap)
        {

        }

        public override void InitializePowerup(Vector2 vInitialPos, GameMap theMap)
        {
            AnimInfo[] animInfo = new AnimInfo[1];
            animInfo[0].Initialize(new Rectangle(0, 0, 64, 16), 16, 16, 1f);

            m_GameSpriteAnimated = new GameSpriteAnimated();
            m_GameSpriteAnimated.Initialize(GameConstants.BombPowerupPath, animInfo, false, false);

            m_fSpeed = 0f;
            m_bMoving = false;
            m_nHealth = 0;

            m_nValue = 0;
            m_nDamageDone = 0;
            m_bDoDefaultAnimBehaviour = true;

            base.Initialize(vInitialPos, theMap);

            m_GameSpriteAnimated.fLayer = GameConstants.fPowerupLayer;
        }

        public override void ApplyPowerupEffect(GameObject gObj)
        {
            List<Vector2> vExplosionPositions = new List<Vector2>();
            int nNumEffects = 0;
            foreach (GameObject gTemp in m_Map.m_lstGameObjects)
            {
                if (!gTemp.m_bDead && !gTemp.m_bDying)
                {
                    // Bullets and any Bullet subclass are skipped and do not count toward the cap.
                    if (gTemp.GetType().IsSubclassOf(typeof(Bullet)) || gTemp.GetType() == typeof(Bullet))
                    {
                    }
                    else
                    {
                        if (gTemp.m_nTeam != gObj.m_nTeam)
                        {
                            gTemp.ApplyEffectDamage(-250, gObj);
                            vExplosionPositions.Add(gTemp.m_vPosition);
                            nNumEffects++;
                        }

                        // The check runs after every non-bullet object, so the loop stops once
                        // fourteen objects have been hit.
                        if (nNumEffects > 13)
                        {
                            break;
                        }
                    }
                }
            }

            // Explosions are added only after the scan finishes, not during the foreach over
            // m_lstGameObjects.
            foreach (Vector2 vPos in vExplosionPositions)
            {
                m_Map.AddObject(new Explosion(vPos, m_Map, m_nTeam, gObj, 0));
            }

            gObj.AddEnergy(20);

            // The cast throws InvalidCastException if the picker is not a TelbemexCharacter.
            TelbemexCharacter hero = (TelbemexCharacter)gObj;
            hero.m_nScore += 100;

            // Marking the bomb dead after the rewards makes it a single-use pickup.
            m_bDead = true;
        }
    }
}
