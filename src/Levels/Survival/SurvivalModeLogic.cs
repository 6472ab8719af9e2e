/*
 * Runs an endless survival mode with a random one of four map backdrops, a full weapon and item
 * loadout, no spare lives and five starting enemies. Update spawns a new wave whenever a countdown
 * runs out or the map is clear. Each wave uses one of three chapter spawn helpers picked at
 * random, and wave size, enemy health bonus and spawn rate slowly rise. HandleEntityEvent
 * decrements m_nEnemiesAlive for eight counted enemy types, and that count both triggers early
 * spawns and sizes the next wave.
 */
using System;
using System.Linq;
using Telbemex.GameObjects;
using Telbemex.GameObjects.Chapter3Enemies;
using Telbemex.GameObjects.Powerups;
using Telbemex.GameObjects.Effects;
using Telbemex.Rendering;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

using Telbemex.Core;
using Telbemex.GameObjects.Chapter4Enemies;
using Telbemex.Levels.Chapter1;
using Telbemex.Levels.Chapter2;
using Telbemex.Levels.Chapter3;
using Telbemex.Levels.Survival;

namespace Telbemex.Levels.Survival
{
    class SurvivalModeLogic : GameLevelLogic
    {
        Chapter1Utils utils1;
        Chapter2Utils utils2;
        Chapter3Utils utils3;
        int m_nHealthMod;
        float fReqAmt;

        float fPlayTime;
        float fSpawnTime;
        float fDefaultSpawnTime;

        public SurvivalModeLogic(GameMap gameMap)
            : base(gameMap)
        {
        }

        public override void Initialize()
        {
            int nStart = m_randomGen.Next(4);
            switch (nStart)
            {
                case 0:
                    m_Map.SetMapSprites(GameConstants.Level1Background, GameConstants.Level1Foreground);
                    break;
                case 1:
                    m_Map.SetMapSprites(GameConstants.Level6Background, GameConstants.Level6Foreground);
                    break;
                case 2:
                    m_Map.SetMapSprites(GameConstants.Level11Background, GameConstants.Level11Foreground);
                    break;
                case 3:
                    m_Map.SetMapSprites(GameConstants.Level16Background, GameConstants.Level16Foreground);
                    break;
                default:
                    break;
            }
            // Five starting enemies, matching the initial m_nEnemiesAlive and m_nEnemiesThisRound
            // of 5.
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Johnny5(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            m_Map.AddObject(new Worm(m_Map.GenerateSpawnAroundPlayer(), m_Map));

            m_Map.m_bShowHUD = true;

            m_nCurrentWave = 0;
            m_nEnemiesPerWave = 5;
            m_nEnemiesAlive = 5;
            m_nEnemiesThisRound = 5;

            // Chapter2Utils spreads each of its waves over this many spawn points.
            m_nMaxSpawnPointsThisRound = 8;

            m_Map.m_mHero.AddWeapon(new Weapon(1f, GameConstants.AMMO_TYPES.Rocket, m_Map.m_mHero.m_nTeam, m_Map.m_mHero, new GameSprite(GameConstants.RocketLauncherIcon)), true);
            m_Map.m_mHero.AddWeapon(new Weapon(0.8f, GameConstants.AMMO_TYPES.Shotgun, m_Map.m_mHero.m_nTeam, m_Map.m_mHero, new GameSprite(GameConstants.ShotgunIcon)), true);
            m_Map.m_mHero.AddWeapon(new Weapon(0.5f, GameConstants.AMMO_TYPES.Laser, m_Map.m_mHero.m_nTeam, m_Map.m_mHero, new GameSprite(GameConstants.LaserIcon)), true);
            m_Map.m_mHero.AddWeapon(new Weapon(0.3f, GameConstants.AMMO_TYPES.MachineGun, m_Map.m_mHero.m_nTeam, m_Map.m_mHero, new GameSprite(GameConstants.MachineGunIcon)), true);
            m_Map.m_mHero.AddWeapon(new Weapon(0.1f, GameConstants.AMMO_TYPES.Flame, m_Map.m_mHero.m_nTeam, m_Map.m_mHero, new GameSprite(GameConstants.FlameThrowerIcon)), true);

            m_Map.m_mHero.AddItem(new GameItem(GameConstants.ITEM_TYPES.AcidSpill, GameConstants.AcidBottleIcon, 10), true);
            m_Map.m_mHero.AddItem(new GameItem(GameConstants.ITEM_TYPES.Bots, GameConstants.BotsIcon, 10), true);
            m_Map.m_mHero.AddItem(new GameItem(GameConstants.ITEM_TYPES.LandMines, GameConstants.LandMineIcon, 5), true);

            m_Map.m_mHero.m_nLivesRemaining = 0;

            // A hero with no ability points allocated gets three PlusOne pickups near the start.
            if (m_Map.m_mHero.m_abilities.PointsAllocated() <= 0)
            {
                m_Map.AddPowerupObject(new PlusOne(m_Map.GenerateSpawnAroundPlayer(), m_Map));
                m_Map.AddPowerupObject(new PlusOne(m_Map.GenerateSpawnAroundPlayer(), m_Map));
                m_Map.AddPowerupObject(new PlusOne(m_Map.GenerateSpawnAroundPlayer(), m_Map));
            }

            base.Initialize();
            MediaPlayer.Play(Program.theGame.Content.Load<Song>(GameConstants.Chapter1Music));
            MediaPlayer.Volume = GameConstants.fDefaultMusicVolume;

            utils1 = new Chapter1Utils();
            utils2 = new Chapter2Utils();
            utils3 = new Chapter3Utils();
            fReqAmt = 0.1f;
            m_nHealthMod = 0;
            // These are set after base.Initialize, so the wave number and spawn timer start at 1
            // and 6 seconds whatever the base sets.
            m_nCurrentWave = 1;
            fDefaultSpawnTime = 6f;
            fSpawnTime = fDefaultSpawnTime;
        }

        public override void Update(GameTime gameTime)
        {
            UpdateLevelRunningTime(gameTime);

            // A spawn happens when the countdown has gone below zero, or early when every counted
            // enemy is dead and the map holds at most 125 objects.
            if (fSpawnTime < 0f || (m_nEnemiesAlive <= 0 && m_Map.m_lstGameObjects.Count <= 125))
            {
                // Random ramps: a 1-in-300 chance per spawn to grow the saved wave size (capped at
                // 90), and a 1-in-50 chance to add 5 health to every later enemy.
                if (m_randomGen.Next(300) == 1)
                {
                    m_nEnemiesPerWave += 1;
                }
                if (m_nEnemiesPerWave > 90)
                {
                    m_nEnemiesPerWave = 90;
                }

                if (m_randomGen.Next(50) == 1)
                {
                    m_nHealthMod += 5;
                }

                int nType = m_randomGen.Next(3);
                // The second argument passed to the helpers is true only after 30 seconds of
                // running time, and then on about half the spawns; in Chapter1Utils it allows
                // Johnny6.
                bool bCorners = (m_randomGen.Next(2) == 1);
                int nSavedEnemiesPerWave = m_nEnemiesPerWave;
                // The helpers read m_nEnemiesPerWave, so it is replaced for the call by the kills
                // since the last spawn and restored after. Through Chapter1Utils at wave 1: one
                // kill from 4 leaves 3 alive in a round of 4, so the value is 1. The round becomes
                // 1+2=3, which rounds to 1 per point, so 4 enemies spawn and alive and round both
                // become 7.
                m_nEnemiesPerWave = m_nEnemiesThisRound - m_nEnemiesAlive;
                switch (nType)
                {
                    case 0:
                        utils1.SpawnEnemies(this, (m_fLevelRunningTime > 30 && bCorners), true, 0.5f, m_nHealthMod);
                        break;
                    case 1:
                        utils2.SpawnEnemies(this, (m_fLevelRunningTime > 30 && bCorners), true, 0.5f, m_nHealthMod);
                        break;
                    case 2:
                        bool bSpawnOption = (m_randomGen.Next(2) == 1);
                        utils3.SpawnEnemies(this, m_randomGen.Next(300) + 100, (m_fLevelRunningTime > 30 && bCorners), m_randomGen.Next(4) + 1, true, 0.5f, bSpawnOption, m_nHealthMod);
                        break;
                    default:
                        break;
                }
                m_nEnemiesPerWave = nSavedEnemiesPerWave;

                fReqAmt += 0.05f;
                fSpawnTime = fDefaultSpawnTime;

                // The countdown shortens by 0.0001 s per spawn down to a 1 s floor, so going from
                // 6 s to 1 s takes 50,000 spawns.
                fDefaultSpawnTime -= 0.0001f;
                if (fDefaultSpawnTime < 1f)
                {
                    fDefaultSpawnTime = 1f;
                }
            }
            else
            {
                // Counts down in real elapsed seconds between spawns.
                fSpawnTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            }

        }

        public override void Destroy()
        {

        }

        public override void HandleEntityEvent(GameConstants.ENTITY_EVENT eEvent, GameObject gObj)
        {
            switch (eEvent)
            {
                case GameConstants.ENTITY_EVENT.KILLED_ENTITY:
                    // The if has no braces, so only the decrement depends on the type check; the
                    // powerup check below runs for every killed entity, counted or not.
                    if(gObj.GetType() == typeof(Johnny5) 
                        || gObj.GetType() == typeof(Johnny6)
                        || gObj.GetType() == typeof(Worm)
                        || gObj.GetType() == typeof(MiniSpider)
                        || gObj.GetType() == typeof(MegaSpider)
                        || gObj.GetType() == typeof(Skeleton)
                        || gObj.GetType() == typeof(BigSkeleton)
                        || gObj.GetType() == typeof(TheBat))
                    m_nEnemiesAlive--;
                    if(gObj.m_bCanDropPowerup)
                    {
                        m_Map.SpawnRandomPowerup(this, gObj);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
