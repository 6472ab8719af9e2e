/*
 * Scripted fights on a live game, stepped one frame per yield by GameRunner. Most tests start in
 * an emptied level 1. They place enemies, powerups or weapons next to the hero, then drive keys or
 * change fields directly and wait for the outcome. Each test gets a fresh save folder, so saved
 * progress never carries between tests. Waits have frame caps, so a behaviour that never happens
 * fails the test instead of hanging it.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Telbemex.GameObjects;
using Telbemex.GameObjects.Chapter3Enemies;
using Telbemex.GameObjects.Effects;
using Telbemex.GameObjects.Powerups;
using Telbemex.GameObjects.Weapons.Bullets;
using Telbemex.GameStates;
using Telbemex.Levels;
using Telbemex.Levels.Chapter1;
using Telbemex.Levels.Chapter3;
using Telbemex.Rendering;
using Xunit;

namespace Telbemex.Tests
{
    public class CombatTests
    {
        /// <summary>
        /// Runs in trial by default; bTrial: false is passed for tests that reach chapters a trial
        /// keeps locked.
        /// </summary>
        static void Play(System.Func<TelbemexGameClass, IEnumerable<object>> script, bool bTrial = true)
        {
            GameRunner.NewSaveFolder();
            GameRunner.Play(script, bTrial);
        }

        /// <summary>
        /// Story mode to level 1, then an empty arena: the level's own enemies and the PlusOne are
        /// taken off the map (the level still counts its four alive, so no wave follows), and the
        /// hero has finished spawning.
        /// </summary>
        static IEnumerable<object> ToEmptyLevelOne(TelbemexGameClass game)
        {
            foreach (object o in GameRunner.StartToMenu(game)) yield return o;
            foreach (object o in GameRunner.Press(Keys.Space)) yield return o;
            foreach (object o in GameRunner.SkipTo<Level1Logic>(game)) yield return o;
            GameMap map = GameRunner.MapOf(game);
            // Everything but the hero is removed from the list directly, so the level is not told
            // of the removals.
            map.m_lstGameObjects.RemoveAll(gObj => gObj != map.m_mHero);
            map.m_lstPowerups.Clear();
            foreach (object o in GameRunner.WaitUntil(() => !map.m_mHero.m_bSpawning, "the hero to spawn")) yield return o;
        }

        /// <summary>
        /// The offset is measured from the hero's position at the moment of the call.
        /// </summary>
        static Johnny5 AddJohnny5(GameMap map, Vector2 vOffset)
        {
            Johnny5 j5 = new Johnny5(map.m_mHero.m_vPosition + vOffset, map);
            map.AddObject(j5);
            return j5;
        }

        /// <summary>
        /// The rocket launcher, as level 2 hands it over.
        /// </summary>
        static void GiveRocketLauncher(TelbemexCharacter hero)
        {
            // The test below finds the rocket launcher as the current weapon straight after this
            // call.
            hero.AddWeapon(new Weapon(0.4f, GameConstants.AMMO_TYPES.Rocket, hero.m_nTeam, hero,
                new GameSprite(GameConstants.RocketLauncherIcon)), true);
        }

        static T Find<T>(GameMap map) where T : GameObject
        {
            // Matches the exact type only, so Find<Bullet> skips Rocket and any other derived
            // bullet. Returns the first in list order, or null when there is none.
            return map.m_lstGameObjects.Where(gObj => gObj.GetType() == typeof(T)).Cast<T>().FirstOrDefault();
        }

        [Fact]
        public void HeldArrowFiresPelletsThatKillAJohnny5AndScoreForTheHero()
        {
            Play(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in ToEmptyLevelOne(game)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                TelbemexCharacter hero = map.m_mHero;
                GameLevelLogic level = (GameLevelLogic)map.m_tmCurrent;
                // Placed 120 to the right of the hero, in the line of fire when the hero aims
                // right.
                Johnny5 j5 = AddJohnny5(map, new Vector2(120, 0));
                foreach (object o in GameRunner.WaitUntil(() => !j5.m_bSpawning, "the Johnny5 to spawn")) yield return o;
                int nScore = hero.m_nScore;
                // Taken after the Johnny5 is added, so the level counts this added enemy, and its
                // death lowers the count by one.
                int nAlive = level.m_nEnemiesAlive;

                // The right arrow is the stand-in's right stick: the hero aims right and fires.
                GameRunner.Hold(Keys.Right, true);
                foreach (object o in GameRunner.WaitUntil(() => Find<Bullet>(map) != null, "a pellet")) yield return o;
                Bullet pellet = Find<Bullet>(map);
                Assert.Same(hero, pellet.m_Owner);
                Assert.Equal(hero.m_nTeam, pellet.m_nTeam);
                // One frame later the pellet's X must have grown.
                float fX = pellet.m_vPosition.X;
                yield return null;
                Assert.True(pellet.m_vPosition.X > fX, "the pellet flies right");

                // A hit flash shows that the pellet did damage; a pellet with no hit animation
                // would leave none.
                foreach (object o in GameRunner.WaitUntil(() => Find<HitEffect>(map) != null, "a hit effect")) yield return o;
                foreach (object o in GameRunner.WaitUntil(() => j5.m_bDying || j5.m_bDead, "the Johnny5 to die", 300)) yield return o;
                GameRunner.Hold(Keys.Right, false);

                Assert.False(hero.m_bComboMode);
                // A single kill, with no combo running, scores exactly the Johnny5 value.
                Assert.Equal(nScore + GameConstants.Johnny5ScoreValue, hero.m_nScore);
                Assert.Equal(nAlive - 1, level.m_nEnemiesAlive);
            }
        }

        [Fact]
        public void RocketLeavesAnExplosionWhereItHits()
        {
            Play(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in ToEmptyLevelOne(game)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                TelbemexCharacter hero = map.m_mHero;
                GiveRocketLauncher(hero);
                // Closer than in the pellet test, at 70, so the rocket hits within the 120-frame
                // wait.
                Johnny5 j5 = AddJohnny5(map, new Vector2(70, 0));
                foreach (object o in GameRunner.WaitUntil(() => !j5.m_bSpawning, "the Johnny5 to spawn")) yield return o;

                GameRunner.Hold(Keys.Right, true);
                foreach (object o in GameRunner.WaitUntil(() => Find<Rocket>(map) != null, "a rocket")) yield return o;
                // Released as soon as one rocket exists, so only one rocket is fired.
                GameRunner.Hold(Keys.Right, false);
                Rocket rocket = Find<Rocket>(map);
                Assert.Same(hero, rocket.m_Owner);

                foreach (object o in GameRunner.WaitUntil(() => Find<Explosion>(map) != null, "an explosion", 120)) yield return o;
                Explosion explosion = Find<Explosion>(map);
                Assert.True(rocket.m_bDying || rocket.m_bDead);
                // The explosion is within 32 of the target, so it was made at the point of impact
                // and not at the launcher. It is on the hero's team, so it hurts enemies.
                Assert.True((explosion.m_vPosition - j5.m_vPosition).Length() < 32, "the explosion is where the rocket hit");
                Assert.Equal(hero.m_nTeam, explosion.m_nTeam);
                foreach (object o in GameRunner.WaitUntil(() => j5.m_bDying || j5.m_bDead, "the Johnny5 to die", 120)) yield return o;
            }
        }

        [Fact]
        public void BigSkeletonKilledInLevel12LowersTheCountAndScores()
        {
            Play(game => Script(game), false);

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in GameRunner.StartChapter(game, 3, 3)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                Assert.Equal(3, map.m_nCurrentChapter);
                TelbemexCharacter hero = map.m_mHero;
                // The points chapter 3 hands over would open the level-up screen and stop the play.
                GameRunner.DropPoints(map);
                // Level 11 is cleared, to reach level 12.
                foreach (object o in GameRunner.SkipTo<Level11Logic>(game)) yield return o;
                foreach (object o in GameRunner.ClearLevel(game)) yield return o;
                foreach (object o in GameRunner.SkipTo<Level12Logic>(game)) yield return o;
                GameLevelLogic level = (GameLevelLogic)map.m_tmCurrent;
                // Cleared so no pickup changes the hero during the wait.
                map.m_lstPowerups.Clear();

                // The four skeletons go, so the first wave, with its big skeletons, comes.
                GameRunner.KillAllEnemies(map);
                BigSkeleton big = null;
                for (int i = 0; big == null; i++)
                {
                    // The 300-frame cap ends the wait if the wave brings no big skeleton.
                    // Skeletons still spawning are skipped, since they may not take damage yet.
                    Assert.True(i < 300, "Timed out waiting for a big skeleton");
                    hero.MakeImmune(10);
                    big = map.m_lstGameObjects.OfType<BigSkeleton>().FirstOrDefault(b => !b.m_bSpawning);
                    yield return null;
                }
                Assert.Equal(1, level.m_nCurrentWave);
                Assert.False(hero.m_bComboMode);
                int nAlive = level.m_nEnemiesAlive;
                int nScore = hero.m_nScore;

                // Damage is applied in this same frame, so the asserts after it need no yield: the
                // death must lower the count and add the score at once.
                big.ApplyEffectDamage(-1000, hero);

                Assert.True(big.m_bDying);
                Assert.Equal(nAlive - 1, level.m_nEnemiesAlive);
                Assert.Equal(nScore + GameConstants.BigSkeletonScoreValue, hero.m_nScore);
            }
        }

        [Fact]
        public void ElectricChairKeepsTheHerosHealthUntilTheImmunityRunsOut()
        {
            Play(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in ToEmptyLevelOne(game)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                TelbemexCharacter hero = map.m_mHero;
                Assert.False(hero.m_bImmune);

                ElectricChair chair = new ElectricChair(hero.m_vPosition + new Vector2(40, 0), map);
                map.AddPowerupObject(chair);
                // The chair leaves the powerup list when it reaches the hero, within 300 frames.
                foreach (object o in GameRunner.WaitUntil(() => !map.m_lstPowerups.Contains(chair), "the chair to reach the hero", 300)) yield return o;
                Assert.True(hero.m_bImmune);
                // The window is (9.5, 10]: the timer is set to 10 s and has run for only a few
                // frames since.
                Assert.True(hero.m_fImmuneTimer > 9.5f && hero.m_fImmuneTimer <= 10f, "immune for 10 s");

                int nHealth = hero.m_nHealth;
                Johnny5 j5 = AddJohnny5(map, new Vector2(10, 0));
                // Placed 10 from the hero, so it makes contact at once. It dies on contact, and
                // the hero's health stays unchanged while immune.
                foreach (object o in GameRunner.WaitUntil(() => j5.m_bDying, "the Johnny5 to die on the hero", 300)) yield return o;
                Assert.Equal(nHealth, hero.m_nHealth);

                // Skip most of the ten seconds.
                hero.m_fImmuneTimer = 0.05f;
                foreach (object o in GameRunner.WaitUntil(() => !hero.m_bImmune, "the immunity to end")) yield return o;
                AddJohnny5(map, new Vector2(10, 0));
                // A second Johnny5, placed the same way, must now hurt the hero.
                foreach (object o in GameRunner.WaitUntil(() => hero.m_nHealth < nHealth, "the hero to be hurt once the immunity is over", 300)) yield return o;
            }
        }

        [Fact]
        public void QAndESwitchWeaponAndItemAndZRunsOnEnergy()
        {
            Play(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in ToEmptyLevelOne(game)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                TelbemexCharacter hero = map.m_mHero;
                GiveRocketLauncher(hero);
                // The item added last, AcidSpill, becomes current, as the assert below checks.
                hero.AddItem(new GameItem(GameConstants.ITEM_TYPES.LandMines, GameConstants.LandMineIcon, 5), true);
                hero.AddItem(new GameItem(GameConstants.ITEM_TYPES.AcidSpill, GameConstants.AcidBottleIcon, 5), true);
                Assert.Equal(GameConstants.AMMO_TYPES.Rocket, hero.m_wCurrentWeapon.m_atAmmoType);
                Assert.Equal(GameConstants.ITEM_TYPES.AcidSpill, hero.m_iCurrentItem.m_nItemType);

                // With exactly two weapons, Q moves from Rocket to Pellet and a second press moves
                // back. E does the same between the two items.
                foreach (object o in GameRunner.Press(Keys.Q)) yield return o;
                Assert.Equal(GameConstants.AMMO_TYPES.Pellet, hero.m_wCurrentWeapon.m_atAmmoType);
                foreach (object o in GameRunner.Press(Keys.Q)) yield return o;
                Assert.Equal(GameConstants.AMMO_TYPES.Rocket, hero.m_wCurrentWeapon.m_atAmmoType);

                foreach (object o in GameRunner.Press(Keys.E)) yield return o;
                Assert.Equal(GameConstants.ITEM_TYPES.LandMines, hero.m_iCurrentItem.m_nItemType);
                foreach (object o in GameRunner.Press(Keys.E)) yield return o;
                Assert.Equal(GameConstants.ITEM_TYPES.AcidSpill, hero.m_iCurrentItem.m_nItemType);

                // Waits for full energy first, so the run below starts from the maximum.
                foreach (object o in GameRunner.WaitUntil(() => hero.m_nEnergy == hero.m_nMaxEnergy, "full energy")) yield return o;
                float fX = hero.m_vPosition.X;
                GameRunner.Hold(Keys.D, true);
                GameRunner.Hold(Keys.Z, true);
                // After three frames of D and Z held, the hero moves at run speed and energy has
                // started to drop.
                foreach (object o in GameRunner.Wait(3)) yield return o;
                Assert.Equal(hero.m_fRunSpeed, hero.m_fSpeed);
                Assert.True(hero.m_nEnergy < hero.m_nMaxEnergy, "running spends energy");
                // Z still held, but the energy has run out: the hero walks.
                foreach (object o in GameRunner.WaitUntil(() => hero.m_nEnergy < hero.m_nEnergyUsedByRunning
                    && hero.m_fSpeed == GameConstants.NormezaDefaultSpeed, "a walk once the energy is out", 60)) yield return o;
                GameRunner.Hold(Keys.Z, false);
                foreach (object o in GameRunner.Wait(2)) yield return o;
                GameRunner.Hold(Keys.D, false);
                Assert.Equal(GameConstants.NormezaDefaultSpeed, hero.m_fSpeed);
                Assert.True(hero.m_vPosition.X > fX, "the hero moved right");
            }
        }

        [Fact]
        public void AJohnny5DashEndsAtItsOldSpeedAndTheRobotBossSpeedsUpAsItIsHurt()
        {
            Play(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in ToEmptyLevelOne(game)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                // A large immunity keeps the hero alive while the two enemies act.
                map.m_mHero.MakeImmune(1000);
                Johnny5 j5 = AddJohnny5(map, new Vector2(280, 0));
                RobotBoss boss = new RobotBoss(map.m_mHero.m_vPosition + new Vector2(0, 200), map, (GameLevelLogic)map.m_tmCurrent);
                map.AddObject(boss);
                foreach (object o in GameRunner.WaitUntil(() => !j5.m_bSpawning && !boss.m_bSpawning, "the two to spawn")) yield return o;
                yield return null;

                // Before its first wave, the boss walks faster the more it is hurt.
                float fFullHealthSpeed = boss.m_fSpeed;
                // A quarter of full health; one frame later the boss must move faster than it did
                // at full health.
                boss.m_nHealth = boss.m_nMaxHealth / 4;
                yield return null;
                Assert.True(boss.m_fSpeed > fFullHealthSpeed, "the hurt boss is faster");

                // A dash starts as the Johnny5's own roll starts one.
                float fSpeed = GameConstants.JohnnyBaseSpeed;
                j5.m_fPreviousSpeed = fSpeed;
                j5.m_fZoomTime = 2;
                // The dash ends when the zoom timer runs out. The Johnny5 must then be back at
                // exactly the speed stored in m_fPreviousSpeed.
                foreach (object o in GameRunner.WaitUntil(() => j5.m_fZoomTime <= 0, "the dash to end", 300)) yield return o;
                Assert.Equal(fSpeed, j5.m_fSpeed);
            }
        }

        [Fact]
        public void QuickKillsStartACombo_DyingCostsALifeEndsItAndRespawns()
        {
            Play(game => Script(game));

            IEnumerable<object> Script(TelbemexGameClass game)
            {
                foreach (object o in ToEmptyLevelOne(game)) yield return o;
                GameMap map = GameRunner.MapOf(game);
                TelbemexCharacter hero = map.m_mHero;
                List<Johnny5> j5s = new List<Johnny5>();
                for (int i = 0; i < 10; i++)
                    j5s.Add(AddJohnny5(map, new Vector2(-150 + i * 30, 150)));
                // The bomb's blast takes exactly this one's health, which is a kill too.
                j5s[0].m_nHealth = 250;
                Assert.False(hero.m_bComboMode);

                // A bomb on the hero kills all ten at once.
                Bomb bomb = new Bomb(hero.m_vPosition - new Vector2(8, 8), map);
                map.AddPowerupObject(bomb);
                foreach (object o in GameRunner.WaitUntil(() => !map.m_lstPowerups.Contains(bomb), "the bomb")) yield return o;
                Assert.All(j5s, j5 => Assert.True(j5.m_bDying || j5.m_bDead));
                Assert.True(hero.m_bComboMode);
                // Ten kills at once start combo mode, with more than 9 s of combo time left.
                Assert.True(hero.m_fComboDurationTime > 9f);

                int nLives = hero.m_nLivesRemaining;
                Johnny5 j5 = AddJohnny5(map, new Vector2(10, 0));
                foreach (object o in GameRunner.WaitUntil(() => !j5.m_bSpawning, "the Johnny5 to spawn")) yield return o;
                // No health pickup from the bomb's kills may save him.
                map.m_lstPowerups.Clear();
                // One health point, so the Johnny5 placed 10 away kills the hero on its first
                // contact.
                hero.m_nHealth = 1;
                foreach (object o in GameRunner.WaitUntil(() => hero.m_bDying, "the hero to die", 300)) yield return o;
                // The life is taken some time after the death starts, within 600 frames.
                foreach (object o in GameRunner.WaitUntil(() => hero.m_nLivesRemaining != nLives, "the life lost", 600)) yield return o;
                Assert.Equal(nLives - 1, hero.m_nLivesRemaining);
                Assert.False(hero.m_bComboMode);
                Assert.True(hero.m_bSpawning);
                // On respawn, the hero is back at the centre of the 640x480 screen, at full health
                // and still on the map. The combo has ended, and the level tracker records the one
                // life lost.
                Assert.Equal(new Vector2(320, 240), hero.m_vPosition);
                Assert.Equal(hero.m_nMaxHealth, hero.m_nHealth);
                Assert.Contains(hero, map.m_lstGameObjects);
                Assert.Equal(1, map.m_stTracker.nLivesLostThisLevel);
                // Waits until the hero has finished spawning again, then checks the hero is not
                // dead.
                foreach (object o in GameRunner.WaitUntil(() => !hero.m_bSpawning, "the hero to spawn again")) yield return o;
                Assert.False(hero.m_bDead);
            }
        }
    }
}
