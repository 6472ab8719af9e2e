/*
 * Holds the game's shared tuning values, content asset names, button tags and enums as public
 * static fields, constants and nested enums on one class. Most strings are asset names that other
 * code hands to loaders, as Level6Logic does with Chapter2Music and Bots does with BotSheet. The
 * numbers set speeds, ranges, timers, scores and draw layers, and game objects copy them into
 * their own fields when they initialize. Apart from the const tags and the enums, every member is
 * a mutable static field, so a value changed at run time is seen by every later reader.
 */
using Telbemex.GameObjects;
using Telbemex.Rendering;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;

namespace Telbemex
{
    /// <summary>
    /// Every member is static, const or a nested enum, so callers reach them through the type name,
    /// as in GameConstants.fItemLayer, and never need an instance.
    /// </summary>
    public class GameConstants
    {
        /// <summary>
        /// Passed to NotifyOfEvent and HandleEntityEvent. Level6Logic acts only on KILLED_ENTITY,
        /// while Explosion forwards either kind to its owner unchanged.
        /// </summary>
        public enum ENTITY_EVENT {DAMAGED_ENTITY, KILLED_ENTITY};
        /// <summary>
        /// With no explicit values, the members number by declaration order: STILL_RELOADING is 0,
        /// NO_AMMO is 1 and FIRED is 2.
        /// </summary>
        public enum SHOT_RESULTS { STILL_RELOADING, NO_AMMO, FIRED};
        /// <summary>
        /// Level6Logic passes AMMO_TYPES.Shotgun to the Weapon constructor. The numbers here are
        /// positions 0 to 5, while AMMO_USED_BY holds costs, so casting one enum to the other by
        /// its int value does not pair matching weapons. The two enums also differ in one name:
        /// Flame here, FlameThrower there.
        /// </summary>
        public enum AMMO_TYPES {Pellet, Shotgun, Rocket, Flame, Laser, MachineGun};
        /// <summary>
        /// Each member has a matching icon path further down: LandMineIcon, AcidBottleIcon and
        /// BotsIcon.
        /// </summary>
        public enum ITEM_TYPES { LandMines, AcidSpill, Bots};

        /// <summary>
        /// Ammo cost of one shot per weapon.
        /// </summary>
        public enum AMMO_USED_BY
        {
            /// <summary>
            /// Because the values are costs, several names share a number: Shotgun and Rocket are
            /// both 7, FlameThrower and Laser are both 2, and Pellet and MachineGun are both 1.
            /// ToString or Enum.GetName on a shared value returns one of those names, not
            /// necessarily the one the caller meant.
            /// </summary>
            Pellet = 1, Shotgun = 7, Rocket = 7, FlameThrower = 2,
            Laser = 2, MachineGun = 1
        };
        /// <summary>
        /// Declaration order fixes the values, from WALKING_DOWN at 0 to DEAD at 4.
        /// </summary>
        public enum ANIM_POSITIONS
        {
            WALKING_DOWN, WALKING_LEFT, WALKING_UP, WALKING_RIGHT, DEAD
        };

        /// <summary>
        /// Tags of the chapter select and level-up buttons.
        /// </summary>
        public const string Chapter1Tag = "chp1";
        public const string Chapter2Tag = "chp2";
        public const string Chapter3Tag = "chp3";
        public const string Chapter4Tag = "chp4";
        /// <summary>
        /// Being const, these tags are compiled into each caller. The tags further down are static
        /// fields instead, read at run time and open to reassignment.
        /// </summary>
        public const string AbilityWeapon = "weapon";
        public const string AbilityVitality = "vitality";
        public const string AbilitySpeed = "speed";
        public const string AbilityHealth = "health";
        public const string AbilityPhysique = "physique";
        public const string AcceptTag = "accept";
        public const string UndoTag = "undo";

        /// <summary>
        /// These hold loaded sound objects, not asset names. As static reference fields with no
        /// initializer they stay null until some code assigns them.
        /// </summary>
        public static SoundEffect sndPelletGun;
        public static SoundEffect sndRocketLauncher;


        #region Constants

        #region FilePathConstants
        /// <summary>
        /// Each path is a content asset name relative to the content root, written without a file
        /// extension. Backslashes are doubled because a single backslash starts an escape sequence
        /// in a C# string literal.
        /// </summary>
        public static string PurchaseScreen = "Sprites\\Transitions\\purchase_screen";
        public static string MSIScreen = "Sprites\\Transitions\\mustsignin-screen";
        public static string HUDFont = "Fonts\\HUDFont";
        /// <summary>
        /// Some asset names contain spaces, such as this one and Level11Foreground, and a load only
        /// matches when the spaces match too.
        /// </summary>
        public static string GameOverScreen = "Sprites\\Transitions\\Game Over";
        public static string ChapterSelectScreen = "Sprites\\Transitions\\Chapter Select";
        public static string InformationProgressBar = "Sprites\\Hud\\healthbar";
        public static string HUDBackground = "Sprites\\Hud\\hudbackground";
        public static string SplashScreenPath = "Sprites\\SplashScreen\\branozo_splash";
        public static string SplashScreenSound = "Sounds\\SplashScreen\\splash";
        public static string ComboSnd = "Sounds\\CharacterSounds\\combo";


        
        /// <summary>
        /// Level6Logic plays Chapter2Music through MediaPlayer and then sets the volume to
        /// fDefaultMusicVolume.
        /// </summary>
        public static string MenuScreenMusic = "Sounds\\Music\\menu_song";
        public static string Chapter1Music = "Sounds\\Music\\level_1_song";
        public static string Chapter2Music = "Sounds\\Music\\level_2_song"; 
        public static string Chapter3Music = "Sounds\\Music\\level_3_song";
        public static string Chapter4Music = "Sounds\\Music\\level_4_song";
        public static string MenuBackground = "Sprites\\Menu\\menu_background";
        public static string ControlsBackground = "Sprites\\Menu\\controls_background";
        public static string BackButtonBackground = "Sprites\\XboxButtons\\small_back";
        public static string WinScreenBackground = "Sprites\\Transitions\\win_screen";
        public static string MenuFont = "Fonts\\AddElectricCity";
        public static string MenuFontSmall = "Fonts\\HUDFontSmall";
        public static string MenuButtonPressedSound = "Sounds\\Menu\\button_pressed";
        public static string MenuButtonSelectedSound = "Sounds\\Menu\\button_select";

        public static string LevelUpBackground = "Sprites\\Transitions\\lvlupbk";
        //Message Box Paths
        public static string MessageBoxBackground = "Sprites\\MessageBox\\messagebox";

        //Transition paths
        public static string TransitionToGameTag = "game";
        /// <summary>
        /// These transition tags are static strings compared by their text, so two tags with the
        /// same text cannot be told apart.
        /// </summary>
        public static string TransitionToExitTag = "exit";
        public static string TransitionToPurchase = "topurchase";
        public static string YesTag = "yes";
        public static string NoTag = "no";
        /// <summary>
        /// Holds the same text as YesTag, so a tag check against either one matches a button tagged
        /// with the other.
        /// </summary>
        public static string PurchasedTag = "yes";
        public static string BackToMenuTag = "backtomenu";
        public static string BackToChapterSelectTag = "backtochsel";
        /// <summary>
        /// These four are sprite asset names, not tags, even though they sit among the transition
        /// tags.
        /// </summary>
        public static string Chp1SS = "Sprites\\Transitions\\chp1sel_ss";
        public static string Chp2SS = "Sprites\\Transitions\\chp2sel_ss";
        public static string Chp3SS = "Sprites\\Transitions\\chp3sel_ss";
        public static string Chp4SS = "Sprites\\Transitions\\chp4sel_ss";


        public static string PauseSound = "Sounds\\Menu\\pause_sound";

        public static string TransitionToOptionsTag = "options";
        public static string HighScoresTag = "highscore";
        public static string CreditsTag = "credits";
        public static string SurvivalMode = "survmode";

        public static float TelbemexBaseRunSpeed = 4f;
        public static int EnergyUsedByRunning = 10;

        //Background Paths
        public static string Level1Background = "Sprites\\Levels\\courtyard";
        /// <summary>
        /// Only levels 1, 6, 11 and 16 have a background and foreground pair here. Level6Logic,
        /// which lives under Chapter2, passes its pair to SetMapSprites.
        /// </summary>
        public static string Level1Foreground = "Sprites\\Levels\\level_graphic_brick_wall";

        public static string Level6Background = "Sprites\\Levels\\dininghallfloor";
        public static string Level6Foreground = "Sprites\\Levels\\dininghallwalls";

        public static string Level11Background = "Sprites\\Levels\\basement";
        public static string Level11Foreground = "Sprites\\Levels\\basement walls";

        public static string Level16Background = "Sprites\\Levels\\underworld";
        public static string Level16Foreground = "Sprites\\Levels\\underworld walls";

        public static string BloodOverlay = "Sprites\\SplashScreen\\blood_overlay";

        //Menu Constants
        public static float MenuButtonHeightSpacing = 50f;
        public static float AbilityButtonHeightSpacing = 28f;
        public static float MenuButtonStartingHeight = 100f;
        public static int MenuButtonCount = 6;
        public static float SplashTimeMax = 3f;

        //Spritesheet paths
        public static string HeroSpriteSheet = "Sprites\\Hero\\hero_sheet";
        public static string HeroSpriteLBSheet = "Sprites\\Hero\\hero_sheet_lb";
        public static string HeroSpriteUBSheet = "Sprites\\Hero\\upper_body_sheet";
        public static string JohnnySpriteSheet = "Sprites\\Enemies\\johnny_5_spritesheet";
        public static string Johnny6SpriteSheet = "Sprites\\Enemies\\johnny_6_spritesheet";
        /// <summary>
        /// The frame layout inside a sheet is defined by the object that loads it, as Bots does
        /// with four rectangles for BotSheet. A replacement sheet must keep the layout its user
        /// expects.
        /// </summary>
        public static string BBBulletSpriteSheet = "Sprites\\Bullets\\bullet_sheet";
        public static string LaserBeamSheet = "Sprites\\Bullets\\laser_beam";
        public static string RocketSpriteSheet = "Sprites\\Bullets\\rocket";
        public static string ShotgunBlastSpriteSheet = "Sprites\\Bullets\\shotgun_blast";
        public static string MegaSpiderSpriteSheet = "Sprites\\Enemies\\mega_spider_sheet";
        public static string FlameThrowerSpriteSheet = "Sprites\\Bullets\\flame_thrower";
        public static string PlusOneSheet = "Sprites\\Powerups\\plus_one";

        //Controls
        public static string XboxAButton = "Sprites\\XboxButtons\\small_face_a";
        public static string XboxYButton = "Sprites\\XboxButtons\\small_face_y";

        //Chp1 New characters
        public static string SkeleSpriteSheet = "Sprites\\Enemies\\skele_sheet";
        public static string BigSkeleSpriteSheet = "Sprites\\Enemies\\big_skele_sheet";
        public static string ExplosionSpriteSheet = "Sprites\\Explosions\\explosion_sheet";
        public static string TargetHitSpriteSheet = "Sprites\\Explosions\\target_hit";

        //Chp2 new characters
        public static string RobotBossSpriteSheet = "Sprites\\Enemies\\robotboss_spritesheet";
        public static string RobotBossDeadSpriteSheet = "Sprites\\Enemies\\robotboss_dead_sheet";
        public static string LandMineSpriteSheet = "Sprites\\Items\\Landmine";
        public static string MiniSpiderSpriteSheet = "Sprites\\Enemies\\mini_spider_sheet";
        public static string AcidSpillSpriteSheet = "Sprites\\Items\\acid_spill";


        //HighScores
        public static string HighScoreBackground = "Sprites\\Transitions\\high_score_background";
        #endregion

        //Canonical game directions
        public static Vector2 vRight = new Vector2(1, 0);
        /// <summary>
        /// Screen Y grows downward in XNA, so vUp has a negative Y. These are mutable static
        /// Vector2 fields: reading one copies the struct, but assigning a component such as
        /// GameConstants.vUp.X changes it for every later reader.
        /// </summary>
        public static Vector2 vLeft = new Vector2(-1, 0);
        public static Vector2 vUp = new Vector2(0, -1);
        public static Vector2 vDown = new Vector2(0, 1);


        //Bullet constants
        #region WeaponConstants
        //////////////////////////////////////////////////////////////////////
        #region Guns
        //Pellet Gun
        #region PelletGun
        public static float PelletMaxDistance = 500f;
        /// <summary>
        /// Each weapon pairs a maximum travel distance with a speed. For example, if the speed is
        /// added once per update, a pellet covers its 500-unit range in 100 updates, and a flame at
        /// speed 1 also needs 100 updates for its 100-unit range.
        /// </summary>
        public static float PelletMaxSpeed = 5.0f;
        #endregion
        //Rocket Launcher
        #region RocketLauncher
        public static float RocketMaxDistance = 500.0f;
        public static float RocketMaxSpeed = 3.0f;
        #endregion
        //Shotgun constants
        #region Shotgun
        public static float ShotgunMaxDistance = 1000.0f;
        public static float ShotgunMaxSpeed = 3.0f;
        #endregion
        //Flame Thrower
        #region FlameThrower
        public static float FlameMaxDistance = 100.0f;
        public static float FlameMaxSpeed = 1.0f;
        #endregion
        //Laser
        #region Laser
        public static float LaserMaxDistance = 1000.0f;
        public static float LaserMaxSpeed = 8.0f;
        #endregion
        //Machine Gun constants
        #region MachineGun
        public static float MachineGunMaxDistance = 500.0f;
        public static float MachineGunMaxSpeed = 8.0f;
        #endregion
        #endregion
        #endregion
        #region SoundConstants
        //Sound Paths
        public static string sndPelletPath = "Sounds\\Weapons\\pistol";
        public static string sndRocketLauncherPath = "Sounds\\Weapons\\rocket_launch";
        public static string sndLaser = "Sounds\\Weapons\\laser";
        public static string sndMachineGun = "Sounds\\Weapons\\machine_gun";
        //New sounds
        public static string sndNormezaDead = "Sounds\\Hero\\KrisDead";
        /// <summary>
        /// The field names and the asset names behind them use different character names, so search
        /// by the path string when locating one of these files.
        /// </summary>
        public static string sndNormezaLowHealth = "Sounds\\Hero\\KrisLowHealth";
        public static string sndNormezaSpawn = "Sounds\\Hero\\KrisSpawn";
        public static string sndNormezaStep = "Sounds\\Hero\\KrisStep";
        public static string sndNormezaHit1 = "Sounds\\Hero\\KrisHit1";
        public static string sndNormezaHit2 = "Sounds\\Hero\\KrisHit2";

        public static string sndMineExplosion = "Sounds\\Explosions\\mine_explosion";

        public static string sndExtraLife = "Sounds\\Abilities\\ExtraLife";
        public static string sndAcidDropped = "Sounds\\Abilities\\acid_dropped";
        public static string sndBotSpawn = "Sounds\\Abilities\\BotSpawn";
        public static string sndAbilityPoint = "Sounds\\Abilities\\AbilityPoint";
        public static string sndImmunity = "Sounds\\Abilities\\ImmunityShield";
        public static string sndMineDropped = "Sounds\\Abilities\\mine_dropped";
        #endregion

        #region HUDConstants
        /// <summary>
        /// If DefaultEnergyTickAmt is added every DefaultEnergyTickTime seconds, energy rises by 10
        /// every 0.5 s, and an empty 100-point bar refills in 5 s.
        /// </summary>
        public static float DefaultEnergyTickTime = 0.5f;
        public static int DefaultEnergyTickAmt = 10;
        public static int DefaultMaxEnergy = 100;
        public static float HUDAlphaOutTime = 0.5f;
        public static float ScoreShakeTime = 0.2f;
        #endregion
        //Enemy points
        #region EnemyScorevalues
        public static int Johnny5ScoreValue = 5;
        public static int Johnny6ScoreValue = 7;
        public static int BossScoreValue = 100;
        public static int MiniSpiderScoreValue = 1;
        public static int MegaSpiderScoreValue = 3;
        public static int BigSkeletonScoreValue = 3;
        public static int SkeletonScoreValue = 1;
        #endregion
        #region AbilityIcons
        public static string NoItemIcon = "Sprites\\Icons\\no_item_icon";
        public static string BBGunIcon = "Sprites\\Icons\\bbgun_icon";
        public static string RocketLauncherIcon = "Sprites\\Icons\\rocketlauncher_icon";
        public static string LandMineIcon = "Sprites\\Icons\\mine_icon";
        public static string ShotgunIcon = "Sprites\\Icons\\shotgun";
        public static string AcidBottleIcon = "Sprites\\Icons\\acid_bottle";
        public static string BotsIcon = "Sprites\\Icons\\bots_icon";
        public static string LivesBack = "Sprites\\Hud\\lives";

        /// <summary>
        /// If the requirement grows by ScoreIncAmt each time it is met, the successive thresholds
        /// run 1000, 1500, 2000 and so on.
        /// </summary>
        public static int InitialScoreReq = 1000;
        public static int ScoreIncAmt = 500;


        #endregion
        #region ChapterIconPaths
        //Chp 1 icon paths
        public static string FlameThrowerIcon = "Sprites\\Icons\\flame_thrower_icon";
        

        //Chp 2 icon paths
        public static string LaserIcon = "Sprites\\Icons\\laser_icon";
        public static string MachineGunIcon = "Sprites\\Icons\\machinegun_icon";
        #endregion

        #region PowerupPaths
        public static string HealthPowerupPath = "Sprites\\Powerups\\healthicon";
        public static string BlueBullPowerupPath = "Sprites\\Powerups\\blue_bull_pwr";
        public static string ElectricChairPowerupPath = "Sprites\\Powerups\\electric_chair";
        public static string LightningPowerupPath = "Sprites\\Powerups\\lightning bolt";
        public static string BombPowerupPath = "Sprites\\Powerups\\bomb";


        #endregion

        #region Transitions
        public static string SurvivalModeTransitionScreen = "Sprites\\Transitions\\survival_mode_trans";
        public static string IntroTransitionScreenChp1 = "Sprites\\Transitions\\chapter_1_transition";
        public static string IntroTransitionScreenChp2 = "Sprites\\Transitions\\chapter_2_transition";
        public static string IntroTransitionScreenChp3 = "Sprites\\Transitions\\chapter_3_transition";
        public static string IntroTransitionScreenChp4 = "Sprites\\Transitions\\chapter_4_transition";
        public static string Level1TransitionScreen = "Sprites\\Transitions\\level1_transition";
        public static string LevelTransitionScreenPM = "Sprites\\Transitions\\level_trans_pm";
        #endregion

        #region Character Sound paths
        public static string J5SpawnSoundPath = "Sounds\\CharacterSounds\\j5spawn";
        public static string J6SpawnSoundPath = "Sounds\\CharacterSounds\\j6spawn";
        public static string J5DeathSoundPath = "Sounds\\CharacterSounds\\j56death";

        public static string RobotBossSpawn = "Sounds\\CharacterSounds\\robotbossspawn";
        public static string RobotBossDeath = "Sounds\\CharacterSounds\\robotbossdeath";
        public static string RobotBossTaunt = "Sounds\\CharacterSounds\\robotbossspawnmore";

        public static string SkeleSpawnSoundPath = "Sounds\\CharacterSounds\\SkeletonSpawn";
        public static string SkeleDeathSoundPath = "Sounds\\CharacterSounds\\SkeletonDeath";
        public static string BigSkeleSpawnSoundPath = "Sounds\\CharacterSounds\\BigSkeletonSpawn";
        public static string BigSkeleDeathSoundPath = "Sounds\\CharacterSounds\\BigSkeletonDeath";
        /// <summary>
        /// Stored under the Weapons sound folder, not CharacterSounds, even though it sits with the
        /// character sounds.
        /// </summary>
        public static string BigSkeleThrowFire = "Sounds\\Weapons\\DarkFireball";
        public static string BatSpawnSound = "Sounds\\CharacterSounds\\BatSpawn";
        public static string BatDeathSound = "Sounds\\CharacterSounds\\BatDeath";
        public static string DeathSpawnSound = "Sounds\\CharacterSounds\\DeathSpawn";
        public static string DeathDeathSound = "Sounds\\CharacterSounds\\DeathDeath";
        public static string DeathTauntSound = "Sounds\\CharacterSounds\\DeathTaunt";

        public static string ShotgunBlastSound = "Sounds\\Weapons\\shotgun";
        public static string ShotgunPumpSound = "Sounds\\Weapons\\shotgun_pump";
        public static string ExplosionSmallSound = "Sounds\\Explosions\\explosion_small";

        public static string SpiderHordeSpawnSoundPath = "Sounds\\CharacterSounds\\minispiderspawn";
        public static string SpiderDeathSoundPath = "Sounds\\CharacterSounds\\minispiderdeath";
        public static string MegaSpiderDeathSound = "Sounds\\CharacterSounds\\megaspiderdeath";
        public static string MegaSpiderSpawnSound = "Sounds\\CharacterSounds\\megaspiderspawn";
      

        public static string SpiderBossSpawnSnd = "Sounds\\CharacterSounds\\spiderbossspawn";
        public static string SpiderBossDeathSnd = "Sounds\\CharacterSounds\\spiderbossdeath";
        public static string SpiderBossGooSnd = "Sounds\\CharacterSounds\\spidergoo";

        public static string BigBadClownChase = "Sounds\\CharacterSounds\\BigBadClownChase";
        public static string BigBadClownDeath = "Sounds\\CharacterSounds\\BigBadClownDeath";
        public static string BigBadClownSpawn = "Sounds\\CharacterSounds\\BigBadClownSpawn";
        public static string BigBadClownTaunt = "Sounds\\CharacterSounds\\BigBadClownTaunt";
        public static string WormSpawn = "Sounds\\CharacterSounds\\WormSpawn";
        public static string WormDeath = "Sounds\\CharacterSounds\\WormDeath";
        public static string FlameSound = "Sounds\\Weapons\\flame";

        public static string ClownAttackSheet = "Sprites\\Enemies\\ClownBoss\\clown_attack";
        public static string ClownIdleSheet = "Sprites\\Enemies\\ClownBoss\\clown_idle";
        public static string ClownSpinSheet = "Sprites\\Enemies\\ClownBoss\\clown_spin";
        public static string ClownDeathSheet = "Sprites\\Enemies\\ClownBoss\\clown_death";
        public static string BatSheet = "Sprites\\Enemies\\bat_sheet";
        public static string WormSheet = "Sprites\\Enemies\\worm_sheet";
        public static string DeathSheet = "Sprites\\Enemies\\death_sheet";

        public static string MineExplosion = "Sprites\\Explosions\\mine_explosion";






        #endregion

        public static Vector2 v16x16Offset = new Vector2(16, 16);
        /// <summary>
        /// A single shared mutable scratch vector. Any caller that writes it and then runs other
        /// code may find it changed when control returns.
        /// </summary>
        public static Vector2 vTemp = new Vector2(0, 0);
        public static float fInputDelay = 0.1f;

        #region Enemies
        public static string SpawningPath32x32 = "Sprites\\Portals\\portal32x32";
        public static string SpawningPath64x64 = "Sprites\\Portals\\portal64x64";
        public static string SpawningPath16x16 = "Sprites\\Portals\\portal16x16";

        public static float fMiniSpiderSpeed = 0.4f;

        //Combo Constants
        public static int ComboKillReqChp1 = 10;
        /// <summary>
        /// Chapter 2 asks for 60 kills against the same 1-second limit the other chapters use,
        /// compared with 10 for chapter 1.
        /// </summary>
        public static float ComboTimeLimChp1 = 1f;

        public static int ComboKillReqChp2 = 60;
        public static float ComboTimeLimChp2 = 1f;

        public static int ComboKillReqChp3 = 20;
        public static float ComboTimeLimChp3 = 1f;

        public static int ComboKillReqChp4 = 30;
        public static float ComboTimeLimChp4 = 1f;

        #endregion

        #region LayerConstants
        /// <summary>
        /// Layer depths lie between 0 and 1. With SpriteBatch's BackToFront sort, smaller depths
        /// are drawn later and appear in front. That puts Explosion, on fEffectLayer, above
        /// everything, and Bots, on fItemLayer, behind walking and flying objects.
        /// </summary>
        public static float fPlayerLayer = 0.2f;
        public static float fBossLayer = 0.15f;
        public static float fBulletLayer = 0.1f;
        public static float fEffectLayer = 0f;
        public static float fFlyingLayer = 0.5f;
        public static float fWalkingLayer = 0.7f;
        public static float fPowerupLayer = 0.8f;
        public static float fItemLayer = 0.9f;

        /// <summary>
        /// MediaPlayer.Volume takes values from 0 to 1, so 0.9 is just under full volume.
        /// </summary>
        public static float fDefaultMusicVolume = 0.9f;
        #endregion


        public static string SpiderBossIdle = "Sprites\\Enemies\\SpiderBoss\\spider_boss_idle";
        public static string SpiderBossEnter = "Sprites\\Enemies\\SpiderBoss\\spider_boss_enter";
        public static string SpiderBossDrip = "Sprites\\Enemies\\SpiderBoss\\spider_boss_drip";
        public static string SpiderBossGoo = "Sprites\\Bullets\\spider_goo";
        public static string SpiderBossDeath = "Sprites\\Enemies\\SpiderBoss\\spider_boss_death";

        /// <summary>
        /// Bots start at JohnnyBaseSpeed and are clamped to JohnnyMaxSpeed on every update, so any
        /// boost above 3.0 is cut back on the next update.
        /// </summary>
        public static float JohnnyBaseSpeed = 0.8f;
        public static float JohnnyMaxSpeed = 3.0f;

        public static float SkeletonBaseSpeed = 1.5f;
        public static float SkeletonMaxSpeed = 4f;

        public static float BigSkeletonBaseSpeed = 0.3f;
        public static float BigSkeletonMaxSpeed = 0.4f;

        /// <summary>
        /// If both durations are counted in seconds from the same moment, the screen effect ends 3
        /// seconds before the combo does.
        /// </summary>
        public static float ComboDuration = 10.0f;
        public static float ComboScreenEffectDuration = 7.0f;

        //Spawn cooldowns to be used when spawning a mega spider or a big skele, generic bad guy too
        public static float MegaSpiderSpawnCooldown = 5f;

        //Kris constants
        public static float NormezaDefaultSpeed = 2.0f;
        /// <summary>
        /// NormezaDefaultEnergy equals DefaultMaxEnergy, both 100.
        /// </summary>
        public static int NormezaDefaultHealth = 200;
        public static int NormezaDefaultEnergy = 100;
        public static int NormezaDefaultDamageDone = 1;

        public static string BotSheet = "Sprites\\Hero\\bot_sheet";
        public static string ExtraLifeSheet = "Sprites\\Powerups\\extra_life";

        public static string MachineGunBullet = "Sprites\\Bullets\\machine_gun_bullet";

        #endregion
    }
}
