using System;
using Microsoft.Xna.Framework;
using Telbemex.Rendering;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Telbemex.GameObjects.Weapons.Bullets;

namespace Telbemex.GameObjects
{
    public class Weapon
    {
        public int m_nAmmoCount;
        public float m_fFireRate;
        public float m_fLastFireTime;
        public GameConstants.AMMO_TYPES m_atAmmoType;
        public int m_nTeam;
        public GameObject m_Owner; 
        public GameSprite m_wpIcon;

        public SoundEffect m_reloadSnd;

        public Weapon(float fFireRate, GameConstants.AMMO_TYPES atType, int nTeam, GameObject ownerObject, GameSprite wpIcon)
        {
            m_fFireRate = fFireRate;
            m_atAmmoType = atType;
            m_fLastFireTime = 0;
            m_nAmmoCount = 0;
            m_nTeam = nTeam;
            m_Owner = ownerObject;
            m_wpIcon = wpIcon;

            if(atType == GameConstants.AMMO_TYPES.Shotgun)
            {
                m_reloadSnd = Program.theGame.Content.Load<SoundEffect>(GameConstants.ShotgunPumpSound);
            }
        }

        public void SetAmmoCount(int nAmmoCount)
        {
            m_nAmmoCount = nAmmoCount;
        }

        /// <summary>
        /// returns whether the shot was fired, had no ammo or the weapon is still reloading
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="vDirection"></param>
        /// <param name="vPosition"></param>
        /// <param name="mMap"></param>
        /// <returns></returns>
        public GameConstants.SHOT_RESULTS Shoot(GameTime gameTime, Vector2 vDirection, Vector2 vPosition, GameMap mMap)
        {
            float fCurTime = (float)gameTime.TotalGameTime.TotalSeconds;

            // if the weapon is fireable...

            if (fCurTime - m_fLastFireTime > m_Owner.GetFiringRate(m_fFireRate))
            {
                int nAmmoUsed = m_Owner.GetAmmoUsed(AmountOfAmmoUsed(m_atAmmoType));

                // A shot is refused whole when ammo would go negative; no partial shot with the
                // remaining ammo.
                if (m_nAmmoCount - nAmmoUsed >= 0)
                {
                    m_nAmmoCount -= nAmmoUsed;
                    // The cooldown restarts only on a successful shot, so NO_AMMO attempts do not
                    // delay the next try.
                    m_fLastFireTime = fCurTime;

                    
                    // loop for all the bullets we get (character stats affect this)
                    for (int i = 0; i < m_Owner.BulletCount(); i++)
                    {
                        // if we have multiple bullets, we want to have a little inaccuracy
                        if (i >= 1)
                        {
                            // Each extra bullet gets up to ±0.1 jitter per axis on top of the
                            // previous bullet's already jittered direction, so the spread builds
                            // up along the loop. The first bullet keeps the exact aim.
                            vDirection.X += ((float)Program.theGame.m_gameRandomGen.NextDouble() - 0.5f) * 0.2f;
                            vDirection.Y += ((float)Program.theGame.m_gameRandomGen.NextDouble() - 0.5f) * 0.2f;

                            vDirection.Normalize();
                        }

                        // An ammo type not handled in CreateBulletOfType returns null here, and
                        // the next line would then throw.
                        Bullet nBullet = CreateBulletOfType(m_atAmmoType, vDirection, vPosition, mMap, m_nTeam);

                        nBullet.m_Owner = m_Owner;

                        mMap.m_lstGameObjects.Add(nBullet);
                    }

                    if (m_reloadSnd != null)
                    {
                        // play sound.
                        try
                        {
                            m_reloadSnd.Play();
                        }
                        catch (Exception)
                        {
                            // Sound failure is swallowed so a failed playback never blocks a shot
                            // that already used ammo.
                        }
                    }
                    
                    return GameConstants.SHOT_RESULTS.FIRED;
                }

                return GameConstants.SHOT_RESULTS.NO_AMMO;
            }

            return GameConstants.SHOT_RESULTS.STILL_RELOADING;
        }

        /// <summary>
        /// Given a generic ammo type AND extra info about the shot, create a Bullet Object derived
        /// to suit the weapon. Note that most of this derived stuff is essentially just the sprite in action and the stats,
        /// but certain weapons might have different effects. The main point is I want to make it as easy as possible to
        /// merely add an AMMO_TYPE to the Ammo Enum and make a bullet derived class
        /// </summary>
        /// <param name="atType"></param>
        /// <param name="vDirection"></param>
        /// <param name="vPosition"></param>
        /// <param name="mMap"></param>
        /// <returns></returns>
        public static Bullet CreateBulletOfType(GameConstants.AMMO_TYPES atType, Vector2 vDirection, Vector2 vPosition, GameMap mMap, int nTeam)
        {
            switch (atType)
            {
                // for pellet, just init a bullet via the bullet class
                case GameConstants.AMMO_TYPES.Pellet:
                    {
                        Bullet b = new Bullet();
                        b.BasicBulletInit();
                        b.Initialize(vPosition, mMap, GameConstants.PelletMaxDistance, vDirection, GameConstants.PelletMaxSpeed, nTeam);
                        b.bHasHitAnim = true;
                        return b;
                    }

                // for rocket, defer creation to the explosive bullet class
                case GameConstants.AMMO_TYPES.Rocket:
                    {
                        Rocket b = new Rocket();
                        b.Initialize(vPosition, mMap, GameConstants.RocketMaxDistance, vDirection, GameConstants.RocketMaxSpeed, nTeam);
                        return b;
                    }

                // for the shotgun, we want it to spread
                case GameConstants.AMMO_TYPES.Shotgun:
                    {
                        ShotgunBlast b = new ShotgunBlast();
                        b.Initialize(vPosition, mMap, GameConstants.ShotgunMaxDistance, vDirection, GameConstants.ShotgunMaxSpeed, nTeam);
                        return b;
                    }

                // for flame, defer creation to the flame class
                case GameConstants.AMMO_TYPES.Flame:
                    {
                        Flame f = new Flame();
                        f.Initialize(vPosition, mMap, GameConstants.FlameMaxDistance, vDirection, GameConstants.FlameMaxSpeed, nTeam);
                        return f;
                    }
                    // laser is a basic bullet set up as a laser
                case GameConstants.AMMO_TYPES.Laser:
                    {
                        Bullet b = new Bullet();
                        b.BasicLaserInit(vPosition, mMap, GameConstants.LaserMaxDistance, vDirection, GameConstants.LaserMaxSpeed, nTeam);
                        return b;
                    }
                // machine gun is pretty basic
                case GameConstants.AMMO_TYPES.MachineGun:

                    {
                        Bullet b = new Bullet();
                        b.BasicMachineGunInit(vPosition, mMap, GameConstants.MachineGunMaxDistance, vDirection, GameConstants.MachineGunMaxSpeed, nTeam);
                        return b;
                    }
            }

            // Unlisted ammo types give null; every new enum value needs a case here.
            return null;
        }

        /// <summary>
        /// Hardcoded ammo usage but it's fine
        /// </summary>
        /// <param name="atType"></param>
        /// <returns></returns>
        public static int AmountOfAmmoUsed(GameConstants.AMMO_TYPES atType)
        {
            switch (atType)
            {
                case GameConstants.AMMO_TYPES.Pellet:
                    return (int)GameConstants.AMMO_USED_BY.Pellet;
                case GameConstants.AMMO_TYPES.Rocket:
                    return (int)GameConstants.AMMO_USED_BY.Rocket;
                case GameConstants.AMMO_TYPES.Shotgun:
                    return (int)GameConstants.AMMO_USED_BY.Shotgun;

                case GameConstants.AMMO_TYPES.Flame:
                    return (int)GameConstants.AMMO_USED_BY.FlameThrower;
                case GameConstants.AMMO_TYPES.Laser:
                    return (int)GameConstants.AMMO_USED_BY.Laser;
                case GameConstants.AMMO_TYPES.MachineGun:
                    return (int)GameConstants.AMMO_USED_BY.MachineGun;
            }

            // Unlisted ammo types cost nothing unless the owner's GetAmmoUsed changes it.
            return 0;
        }
    }
}
