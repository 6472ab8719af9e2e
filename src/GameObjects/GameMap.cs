/*
 * Runs one play session: it owns the hero, the live game objects, the powerups and an ordered
 * queue of timeline objects (intro screens, levels, post-mortem screens) built per chapter.
 * Initialize and ReinitMap set up the hero, HUD and the first chapter's timeline, and CreateHero
 * must run before CreateTimeLine because the timeline code resets the hero's combos. Each frame
 * Update walks a fixed ladder of early exits (guide, controller, exit, game over, pause, controls
 * view, death, level-up, timeline pause) before moving objects, resolving collisions between teams
 * and collecting powerups. Draw then renders the map, objects, timeline, overlays and HUD in three
 * sprite batches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telbemex.Rendering;
using Telbemex.UIElements.HUD;
using Telbemex.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Telbemex.Levels.TransitionScreens;
using Telbemex.Event;
using Telbemex.Levels;
using Telbemex.GameStates;
using Telbemex.Levels.Survival;
using Telbemex.GameObjects.Powerups;
using Telbemex.UIElements;
using Telbemex.UIElements.LevelUp;
using Telbemex.Levels.Chapter1;
using Telbemex.GameStates.Screens;
using Telbemex.Levels.Chapter2;
using Telbemex.Levels.Chapter3;
using Telbemex.Levels.Chapter4;

namespace Telbemex.GameObjects
{
    public class GameMap : IGameEventListener
    {
        #region variables

        /// <summary>
        /// Set to null by ResetMapBackground between timeline objects, so the next level can load
        /// its own art through SetMapSprites.
        /// </summary>
        public GameSprite m_mapBackgroundSprite; //Current Map background backround
        public GameSprite m_mapForegroundSprite; //Current Map background foreground
        public GameSprite m_bloodOverlay;

        /// <summary>
        /// True while the blood overlay's alpha is falling and false while it is rising; Update
        /// flips it at the ends of the pulse.
        /// </summary>
        public bool m_bPulseDirection;
        
        /// <summary>
        /// Rebuilt with only the hero on each respawn and on each timeline advance, so enemies and
        /// bullets never carry over.
        /// </summary>
        public List<GameObject> m_lstGameObjects; //Game objects on the current map that need updates
       
        /// <summary>
        /// Queue of timeline objects that are still pending; Update takes index 0 as the next
        /// current object once the current one completes.
        /// </summary>
        public List<TimeLineObject> m_lstGameTimeline; //List of timeline objects to execute.

        /// <summary>
        /// Kept apart from m_lstGameObjects: powerups are only tested against the hero, never
        /// against other objects.
        /// </summary>
        public List<Powerup> m_lstPowerups;

        public TelbemexCharacter m_mHero;
        public bool m_bDrawCollisionArea;

        public InGameHUD m_HUD; //Heads up display for the bottom ui.
        
        public TimeLineObject m_tmCurrent; //Current timeline object beeing executed.
        public bool m_bShowHUD;

        
        /// <summary>
        /// Set by SetMapSprites from the background size; used by EnsureInMap,
        /// GenerateSpawnAroundPlayer and their Contains checks.
        /// </summary>
        public Rectangle m_mapBounds; //The area of the map thats playable.  If the heor is outside these coordinates, he dies.
        /// <summary>
        /// Points at the game-wide generator, so draws here share one random sequence with the rest
        /// of the game.
        /// </summary>
        public Random m_mapRandomGen;

        public int m_nCurrentChapter;
        /// <summary>
        /// Update stops advancing chapters once m_nCurrentChapter equals this; Initialize sets it
        /// to 4.
        /// </summary>
        public int m_nLastChapter;

        public StatsTracker m_stTracker;

        public bool m_bUserPaused;

        public bool m_bShakeEffect;
        /// <summary>
        /// Seconds of screen shake left; AddShakeEffect overwrites it and Update counts it down by
        /// elapsed game time.
        /// </summary>
        public float m_fShakeTimer;

        public LevelUpScreen m_lvlUpScreen;

        public GameOverScreen m_gameOverScreen;
        /// <summary>
        /// Copied from the game over screen's exit parameter, or set to an empty string when the
        /// last chapter finishes.
        /// </summary>
        public string m_strOverResult;
        public bool m_bOver;
        /// <summary>
        /// ReinitMap restores m_nCurrentChapter from this, so a restart begins at the chapter first
        /// chosen.
        /// </summary>
        public int m_nStartingChapter;

        private SoundFXPlayer m_pauseSound;
        public bool bViewControls;
        public GameSprite spControls;
        public GameSprite spYButton;

        /// <summary>
        /// Static, so it persists across maps; once true the "press Y to view controls" hint is no
        /// longer drawn.
        /// </summary>
        public static bool bOptionsScreenShown;
        #endregion variables

        #region methods

        /// <summary>
        /// Order matters here: m_nStartingChapter must be stored before ReinitMap, because
        /// ReinitMap copies it back into m_nCurrentChapter and uses it to choose the starting gear.
        /// </summary>
        public void Initialize(int nChapter)
        {
            // Static flag on the first level's logic, cleared so a new session does not inherit it
            // from an earlier one.
            Level1Logic.bDropPlusOne = false;

            m_mapBackgroundSprite = new GameSprite();
            m_mapForegroundSprite = new GameSprite();


            //Hard set the current chapter.
            m_nCurrentChapter = nChapter;



            //Store off the value we started with.
            m_nStartingChapter = nChapter;

            //this generates all the timeline chapters for the current spot.
            m_nLastChapter = 4;
            // Builds the hero, HUD and timeline for the starting chapter; the sprites created
            // above must exist first because ResetMapBackground clears their Sprite fields.
            ReinitMap();
            

            //Should load from data.
            m_mapRandomGen = Program.theGame.m_gameRandomGen;
            

            m_bloodOverlay = new GameSprite();
            m_bloodOverlay.Initialize(GameConstants.BloodOverlay);

            m_pauseSound = new SoundFXPlayer(GameConstants.PauseSound, false, 2);


            spControls = new GameSprite();
            spControls.Initialize(GameConstants.ControlsBackground);


            spYButton = new GameSprite();
            spYButton.Initialize(GameConstants.XboxYButton);

            // Players who have completed chapter 2 or later never see the controls hint.
            if (Program.theGame.highScores.highScoreData.LastChapterCompleted >= 2)
            {
                bOptionsScreenShown = true;
            }
            else
            {
                bOptionsScreenShown = false;
            }
        }

        /// <summary>
        /// Resets the session to its starting chapter with a new hero, HUD and timeline. A new hero
        /// starts without later-chapter gear, so starting at chapter 3 runs the chapter 2 and
        /// chapter 3 grants in order, and chapter 4 runs all three.
        /// </summary>
        public void ReinitMap()
        {
            m_nCurrentChapter = m_nStartingChapter;

            //This resets this to "nothing" so the first timeline shows up.
            ResetMapBackground();

            //Should be called for each level.
            InitializeObjectLists(true);

            //Init the hero.
            CreateHero();

            m_bDrawCollisionArea = false;
            //Create the UI

            InitMapHUD();


            //As long as this gets called after the hud is created, we should be good.
            m_tmCurrent = null;
            // Needs m_mHero already created, since each chapter case calls ResetCombos on it.
            CreateTimeLine();
            m_bShowHUD = false;


            if (m_nStartingChapter == 2)
            {
                // Each grant overwrites the unallocated ability points instead of adding to them,
                // so the last grant run decides the total (5, 7 or 8).
                GiveChapter2Stuff();
            }

            if (m_nStartingChapter == 3)
            {
                GiveChapter2Stuff();
                GiveChapter3Stuff();
            }

            if (m_nStartingChapter == 4)
            {
                GiveChapter2Stuff();
                GiveChapter3Stuff();
                GiveChapter4Stuff();
            }
        }

        /// <summary>
        /// Replaces any running shake rather than extending it: calling with 0.5 while 2 seconds
        /// remain leaves 0.5 seconds. Vibration is skipped in combo mode because Update already
        /// drives a stronger rumble there.
        /// </summary>
        public void AddShakeEffect(float fDuration)
        {
            m_fShakeTimer = fDuration;
            if (m_mHero.m_bComboMode == false)
            {
                Program.theGame.GameInput.StartVibration(.2f);
            }
        }

        /// <summary>
        /// Passing false keeps the pending timeline queue, which the respawn path in Update needs;
        /// the powerup list is always emptied.
        /// </summary>
        public void InitializeObjectLists(bool bClearTimeline)
        {
            m_lstGameObjects = new List<GameObject>();

            if (bClearTimeline)
            {
                m_lstGameTimeline = new List<TimeLineObject>();
            }

            m_lstPowerups = new List<Powerup>();
        }

        /// <summary>
        /// Creates the hero at (200, 200), ties a new StatsTracker to it and adds it as the first
        /// game object, so this must follow InitializeObjectLists.
        /// </summary>
        public void CreateHero()
        {
            TelbemexCharacter mHero = new TelbemexCharacter();
            mHero.Initialize(new Vector2(200, 200), this);
            m_mHero = mHero;
            m_stTracker = new StatsTracker(m_mHero);
            m_lstGameObjects.Add(mHero);
        }

        /// <summary>
        /// The HUD keeps references to the current hero and this map, so it must be rebuilt after
        /// CreateHero.
        /// </summary>
        public void InitMapHUD()
        {
            m_HUD = new InGameHUD();
            m_HUD.Initialize(m_mHero, this);
        }

        /// <summary>
        /// Sets the playable rectangle to the background size less a 20-pixel cushion on each side,
        /// with 10 more pixels taken off the bottom. For a 640x480 background: X=20, Y=20,
        /// Width=600, Height=480-10-40=430.
        /// </summary>
        public void SetMapSprites(string strBackGround, string strForeGround)
        {
            m_mapBackgroundSprite.Initialize(strBackGround);
            m_mapForegroundSprite.Initialize(strForeGround);

            int nCushion = 20;

            //Set the colidable area.
            m_mapBounds.X = nCushion;
            m_mapBounds.Y = nCushion;

            m_mapBounds.Width = m_mapBackgroundSprite.Sprite.Width - nCushion * 2;
            m_mapBounds.Height = m_mapBackgroundSprite.Sprite.Height - 10 - nCushion * 2;
        }

        /// <summary>
        /// Clearing the sprites marks the background as unset so the next timeline object can load
        /// its own.
        /// </summary>
        public void ResetMapBackground()
        {
            m_mapBackgroundSprite.Sprite = null;
            m_mapForegroundSprite.Sprite = null;
        }

        /// <summary>
        /// Runs one frame of play. Each early return freezes everything below it, so the order of
        /// checks decides what can still happen while the game is over, paused, showing controls or
        /// showing the level-up screen.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            //Stop if the guide is visible.
            if (Guide.IsVisible)
            {
                return;
            }

            if (Program.theGame.GameInput.IsControllerConnected() == false)
            {
                return;
            }

            //If the timline is currently done, dont update anything.
            if (m_tmCurrent.m_bExitGame)
            {
                // The exit request is read before the game over screen is checked, so it takes
                // effect even from that screen.
                m_bOver = true;
                Program.theGame.GameInput.StopVibration();
                return;
            }

            //if game over.
            if( m_gameOverScreen != null) 
            {
                // Once the game over screen reports done, its exit parameter is kept and play
                // ends; until then it is the only thing updated.
                if (m_gameOverScreen.bDone)
                {
                    m_strOverResult = m_gameOverScreen.strExitParam;
                    m_bOver = true;
                    return;
                }
                m_gameOverScreen.Update(gameTime);
                return;
            }

            //Pause handling.
            if (Program.theGame.GameInput.IsPausePressed())
            {
                //Dont allow pausing on PM screens.
                if(m_tmCurrent.GetType() != typeof(LevelTransitionPostMortem))
                {
                    m_bUserPaused = !m_bUserPaused;
                    m_pauseSound.PlaySound();

                    if (m_bUserPaused == true)
                    {
                        Program.theGame.GameInput.PauseVibration();
                    }
                    else
                    {
                        Program.theGame.GameInput.ResumeVibration();
                    }
                }
            }

            if (m_bUserPaused)
            {
                return;
            }

            // Holding the controls key shows the controls image and halts play for each frame it
            // is held; the first frame without it clears bViewControls. The static
            // bOptionsScreenShown and the null spYButton together turn off the hint for good.
            if (Program.theGame.GameInput.IsViewControlsKeyPressed())
            {
                bViewControls = true;
                bOptionsScreenShown = true;
                spYButton = null;
                return;
            }

            bViewControls = false;

            //if the hero is dead, reset where he is and count down his lives.
            if (m_mHero.m_bDead && m_mHero.m_nLivesRemaining <= 0)
            {
                //Game over.  We use the specified exit method.
                Program.theGame.GameInput.StopVibration();
                m_mHero.StopComboTimer();
                m_gameOverScreen = new GameOverScreen(m_nCurrentChapter, this);
                return;


            }
            else if (m_mHero.m_bDead)
            {
                Program.theGame.GameInput.StopVibration();

                //This is hacky.
                //we need to remove the hero, then readd.
                m_mHero.m_nLivesRemaining--;
                m_mHero.m_nHealth = m_mHero.m_nMaxHealth;
                m_mHero.m_bSpawning = true;
                m_mHero.m_vPosition.X = 320;
                m_mHero.m_vPosition.Y = 240;
                m_mHero.m_bDead = false;
                m_mHero.m_bDying = false;
                m_mHero.m_bMoving = false;
                m_mHero.m_SpawningAnimation.GetCurrentSeq().m_nCurrentFrame = 0;
                

                m_mHero.m_GameSpriteAnimated.SetAnimTo((int)GameConstants.ANIM_POSITIONS.WALKING_DOWN);

                //Add the hero back in before we reinit.
                //If we dont do this, we reinit before the object is added again.
                InitializeObjectLists(false);

                m_lstGameObjects.Add(m_mHero);                
                m_tmCurrent.Initialize();
                m_stTracker.LevelReset(false);

                m_mHero.StopComboTimer();

                //Subtract 100 points every time we die.  But dont go negative.
                m_mHero.m_nScore -= 100;
                // Death costs 100 points, clamped at zero: a score of 60 becomes 0, a score of 250
                // becomes 150.
                if (m_mHero.m_nScore < 0)
                {
                    m_mHero.m_nScore = 0;
                }
                
            }

            //See if the timeline has compeleted.
            if (m_tmCurrent.IsComplete)
            {
                //Stop vibration just in case.
                Program.theGame.GameInput.StopVibration();

                //Clear the HUD messages and destroy this timeline.
                m_HUD.ClearMessages();
                m_tmCurrent.Destroy();
                
                //Allow the background to update.
                ResetMapBackground();
                
                //Cant see the HUD in the intro level.
                m_bShowHUD = false;

                m_mHero.StopComboTimer();

                //Load the next from the list.
                if (m_lstGameTimeline.Count != 0)
                {
                    // Takes the head of the queue; the object list is rebuilt with only the hero
                    // before the new object initializes, as in the respawn path.
                    m_tmCurrent = m_lstGameTimeline[0];
                    m_lstGameTimeline.RemoveAt(0);

                    //Create a new game object list, and readd the player.
                    m_lstGameObjects = new List<GameObject>();
                    m_lstGameObjects.Add(m_mHero);

                    m_tmCurrent.Initialize();

                    //See if this has now completed a level.
                    if (m_tmCurrent.GetType().IsSubclassOf(typeof(GameLevelLogic)))
                    {
                        m_stTracker.LevelReset(true);
                    }
                }
                else
                {
                    
                    //Were out of timeline objects, load the next chapter.
                    //If were on the last chapter, quit.
                    if (m_nCurrentChapter != m_nLastChapter)
                    {
                        //Increment our chapter, and create the new one.
                        m_nCurrentChapter++;
                        CreateTimeLine();

                        m_lstPowerups = new List<Powerup>();
                    }
                    else
                    {
                        //Game is over.  Submit the scores.
                        m_bOver = true;
                        // An empty result marks finishing the final chapter, as opposed to leaving
                        // from the game over screen.
                        m_strOverResult = "";
                    }
                }
            }


            //Handle level up screen.
            if (m_mHero.m_abilities.HasPointsToAllocate())
            {
                if (LevelUpScreen.bCreated)
                {
                    if (m_lvlUpScreen.Run(gameTime) == false)
                    {
                        //Resume vibrations.
                        Program.theGame.GameInput.ResumeVibration();
                        m_lvlUpScreen = null;
                        LevelUpScreen.bCreated = false;
                    }
                    
                }
                else
                {
                    Program.theGame.GameInput.PauseVibration();

                    LevelUpScreen.bCreated = true;
                    m_lvlUpScreen = new LevelUpScreen();
                    m_lvlUpScreen.Initialize(this);

                }

                //return so we dont actually update the game.
                return;
            }

            //Update that timeline object
           
            m_tmCurrent.Update(gameTime);
            // The timeline object can freeze the world after its own update, for example during a
            // scripted moment, leaving objects, stats and HUD untouched.
            if (m_tmCurrent.PauseGame)
            {
                return;
            }

            //Update the stats tracker.
            m_stTracker.Update(gameTime);


            GameObject lGameObjThatIsBoss = null;

            //Update all the game objects on this map.
            for (int i = m_lstGameObjects.Count - 1; i >= 0; i--)
            {
                GameObject gOb = m_lstGameObjects[i];

                gOb.Update(gameTime);

                //Dont ensure in map for bullets, and make sure to clip any bullets that are outside the map.
                if (!(gOb.GetType().IsSubclassOf(typeof(Bullet)) || gOb.GetType() == typeof(Bullet)))
                {
                    //Call a method that ensures this object is inbounds.
                    EnsureInMap(gOb);
                }


                // The last live object flagged as a boss in this pass is the one handed to the
                // HUD.
                if (gOb.m_bDead)
                {
                    m_lstGameObjects.Remove(gOb);
                }
                else
                {
                    if (gOb.m_bIsBoss)
                    {
                        lGameObjThatIsBoss = gOb;
                    }
                }
            }

            // The HUD flags are recomputed each frame: bElementsUnderUI is true if any object
            // overlaps the main UI area, and the boss rectangle is only tested when a boss is
            // alive.
            m_HUD.bElementsUnderBossRect = false;
            m_HUD.bElementsUnderUI = false;
            for (int i = m_lstGameObjects.Count - 1; i >= 0; i--)
            {
                GameObject gOb = m_lstGameObjects[i];

                if (m_HUD.bElementsUnderUI == false)
                {
                    m_HUD.bElementsUnderUI = gOb.IsColliding(m_HUD.m_rcMainUIArea);
                }

                if (lGameObjThatIsBoss != null && m_HUD.bElementsUnderBossRect == false)
                {
                    m_HUD.bElementsUnderBossRect = gOb.IsColliding(m_HUD.m_rcBossRect);
                }
                
                if (gOb.m_bDead)
                {
                    m_lstGameObjects.Remove(gOb);
                    continue;
                }

                if(gOb.m_bDying == true)
                {
                    continue;
                }
                //Foreach object after us
                for (int j = 0; j < m_lstGameObjects.Count; j++)
                {
                    GameObject gNext = m_lstGameObjects[j];

                    //Only test if the object before is not
                    if (gNext.m_bDead == false && gNext.m_bDying == false &&
                        gOb != gNext  && 
                        (gOb.m_nTeam != gNext.m_nTeam) && 
                        gNext.IsColliding(gOb))
                    {

                        gNext.HandleCollision(gOb);
                    }
                }


                //Check to see if we need to remove anyone.
                if (gOb.m_bDead)
                {
                    m_lstGameObjects.Remove(gOb);
                }
            }


            //Update the powerupobjects.

            for (int i = m_lstPowerups.Count - 1; i >= 0; i--)
            {
                Powerup pUp = m_lstPowerups[i];

                pUp.Update(gameTime);

                //if the hero picks it up, give it to him!
                if (pUp.IsColliding(m_mHero))
                {
                    pUp.HandleCollision(m_mHero);
                    pUp.ApplyPowerupEffect(m_mHero);
                }

                //Check to see if we need to remove anyone.
                if (pUp.m_bDead)
                {
                    m_lstPowerups.Remove(pUp);
                }
            }

            m_HUD.Update(gameTime);
            // Null when no boss was alive in this frame's pass.
            m_HUD.objBoss = lGameObjThatIsBoss;

            // The timer goes below zero by at most one frame's time, then the shake flag drops on
            // the next frame.
            if (m_fShakeTimer > 0)
            {
                m_fShakeTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                m_bShakeEffect = true;
            }
            else
            {
                m_bShakeEffect = false;
            }

            // Rumble is stopped only when neither a shake nor combo mode wants it.
            if (m_bShakeEffect == false && m_mHero.m_bComboMode == false)
            {
                Program.theGame.GameInput.StopVibration();
            }

            //move the shake effect to render instead.
            if (m_mHero.m_bComboMode)
            {
                // In combo mode the rumble at 0.5 runs only until DoComboEffect turns true, after
                // which the visual effect is drawn instead.
                if (DoComboEffect() == false)
                {
                    Program.theGame.GameInput.StartVibration(.5f);
                }
            }


            // The alpha moves one step per update between 14 and 126: it falls until it drops
            // below 15, then rises until it passes 125, which is 112 steps each way.
            if (m_bPulseDirection == true)
            {
                m_bloodOverlay.rgbaColor.A--;

                if (m_bloodOverlay.rgbaColor.A < 15)
                {
                    m_bPulseDirection = false;
                }
            }
            else
            {
                m_bloodOverlay.rgbaColor.A++;

                if (m_bloodOverlay.rgbaColor.A > 125)
                {
                    m_bPulseDirection = true;
                }
            }
        }

        public void AddObject(GameObject gObj)
        {
            m_lstGameObjects.Add(gObj);
        }

        public void AddPowerupObject(Powerup pwrUP)
        {
            m_lstPowerups.Add(pwrUP);
        }

        /// <summary>
        /// Returns false for an empty object list; stops at the first object that overlaps rcArea.
        /// </summary>
        public bool IsAnyColliding(Rectangle rcArea)
        {
            foreach (GameObject gObj in m_lstGameObjects)
            {
                if (gObj.IsColliding(rcArea))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Expects the caller to have begun spriteBatch, since it ends that batch after the
        /// background, and leaves a Deferred batch open for the caller to end. Only the game over
        /// screen is drawn while one exists.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (m_gameOverScreen != null)
            {
                m_gameOverScreen.Draw(spriteBatch, gameTime);
                return;
            }

            //zOM the map background and heroobject
            GameConstants.vTemp = m_mapBackgroundSprite.vPosition;

            // Shake and combo jitter move the background by a random offset of up to 2.5 pixels
            // each way; its position is saved in GameConstants.vTemp and restored after drawing.
            if (DoComboEffect() || m_bShakeEffect)
            {
                m_mapBackgroundSprite.vPosition.X += (float)((m_mapRandomGen.NextDouble() - .5) * 5);
                m_mapBackgroundSprite.vPosition.Y += (float)((m_mapRandomGen.NextDouble() - .5) * 5);
            }
            
            m_mapBackgroundSprite.Draw(spriteBatch);
            m_mapForegroundSprite.Draw(spriteBatch);

            m_mapBackgroundSprite.vPosition = GameConstants.vTemp;

            //Our blendstate messes up stuff inside sprite batch so call the draw before this.


            //finish up this drawbatch and start a new one with the states we need for animation.
            spriteBatch.End();
            // BackToFront lets the objects' layer depths set draw order within this batch.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            //Draw each game object.
            foreach (GameObject gObj in m_lstGameObjects)
            {
                if (DoComboEffect() || m_bShakeEffect)
                {
                    // Only objects with an animated sprite get the same random jitter as the
                    // background.
                    if (gObj.m_GameSpriteAnimated != null)
                    {
                        gObj.m_GameSpriteAnimated.vPosition.X += (float)((m_mapRandomGen.NextDouble() - .5) * 5);
                        gObj.m_GameSpriteAnimated.vPosition.Y += (float)((m_mapRandomGen.NextDouble() - .5) * 5);
                    }
                }
                gObj.Draw(gameTime, spriteBatch);
            }

            //Draw each power up on the map.
            foreach (Powerup pup in m_lstPowerups)
            {
                pup.Draw(gameTime, spriteBatch);
            }

            //Close off that drawbatch
            spriteBatch.End();

            //Reset our blend state for all things above the background
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            //Update the current Timeline object.
            m_tmCurrent.Draw(spriteBatch, gameTime);

            //Draw any effects next.
            if (DoComboEffect())
            {
                m_bloodOverlay.Draw(spriteBatch);
            }

            if (m_bShowHUD)
            {
                m_HUD.Draw(spriteBatch);    
            }

            // The Y button hint is drawn at scale 0.6 and its text alpha follows the blood
            // overlay's pulse, so the hint fades in and out with it.
            if (m_bShowHUD && bOptionsScreenShown == false)
            {
                spYButton.vPosition.X = 115;
                spYButton.vPosition.Y = 390;
                spYButton.Scale = .6f;
                spYButton.Draw(spriteBatch);
                spYButton.rgbaColor.A = m_bloodOverlay.rgbaColor.A;
                Color cHintColor = Color.Blue;
                cHintColor.A = spYButton.rgbaColor.A;
                spriteBatch.DrawString(m_HUD.m_hudFont, " at any time to view controls.", new Vector2(150, 400), cHintColor);
            }

            // Uses the same static flag as Update, so the level-up screen is drawn whenever Update
            // has created one.
            if (LevelUpScreen.bCreated)
            {
                m_lvlUpScreen.Draw(spriteBatch, gameTime);
            }

            if (bViewControls)
            {
                spControls.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// True only in combo mode once the hero's combo duration passes ComboScreenEffectDuration;
        /// Update and Draw both call it to choose rumble, shake and the blood overlay.
        /// </summary>
        public bool DoComboEffect()
        {
            if (m_mHero.m_bComboMode)
            {
                if (m_mHero.m_fComboDurationTime > GameConstants.ComboScreenEffectDuration)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the chosen chapter: the intro transition becomes current and is initialized at
        /// once, and its levels are appended to the queue, each level followed by a post-mortem
        /// screen. Demo builds add purchase transitions. Entries are appended, so the queue must be
        /// empty; other chapter numbers leave everything unchanged.
        /// </summary>
        public void CreateTimeLine()
        {
            switch (m_nCurrentChapter)
            {
                    //Chapter 0, testing chapter.
                case 0:
                    // Chapter 0 uses the chapter 1 combo settings and queues only survival mode
                    // after its intro.
                    m_mHero.ResetCombos(GameConstants.ComboKillReqChp1, GameConstants.ComboTimeLimChp1);

                    //Set the current timeline object.  We dont need to create the entire list because were getting ready to win ha.
                    m_tmCurrent = new LevelTransitionScreen(GameConstants.SurvivalModeTransitionScreen, 60);
                    m_tmCurrent.Initialize();
                    m_lstGameTimeline.Add(new SurvivalModeLogic(this));
                    break;

                //Chapter 1
                case 1:

                    m_mHero.ResetCombos(GameConstants.ComboKillReqChp1, GameConstants.ComboTimeLimChp1);

                    //Set the current timeline object.
                    m_tmCurrent = new LevelTransitionScreen(GameConstants.IntroTransitionScreenChp1, 60);
                    m_tmCurrent.Initialize();

                    //Create the rest of the timeline.
                    m_lstGameTimeline.Add(new Level1Logic(this));
                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "Rockets", ""));

                    m_lstGameTimeline.Add(new Level2Logic(this));
                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "Death Disc", ""));

                    m_lstGameTimeline.Add(new Level3Logic(this));
                    if (Program.theGame.IsDemo())
                    {
                        m_lstGameTimeline.Add(new PurchaseTransition(this, false));
                    }

                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "", "")); //Guide ch2

                    m_lstGameTimeline.Add(new Level4Logic(this));
                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "", "")); //Guide ch3

                    m_lstGameTimeline.Add(new Level5Logic(this));
                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "Shotgun", ""));

                    break;

                //Chapter 2
                case 2:
                    m_mHero.ResetCombos(GameConstants.ComboKillReqChp2, GameConstants.ComboTimeLimChp2);

                    m_tmCurrent = new LevelTransitionScreen(GameConstants.IntroTransitionScreenChp2, 60);
                    m_tmCurrent.Initialize();
                    m_lstGameTimeline.Add(new Level6Logic(this));
                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "Acid", ""));

                    m_lstGameTimeline.Add(new Level7Logic(this));
                    if (Program.theGame.IsDemo())
                    {
                        m_lstGameTimeline.Add(new PurchaseTransition(this, false));
                    }
                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "Flame Thrower", ""));

                    m_lstGameTimeline.Add(new Level8Logic(this));

                    if (Program.theGame.IsDemo())
                    {
                        m_lstGameTimeline.Add(new PurchaseTransition(this, true));
                    }
                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "", "")); //Guide ch3

                    m_lstGameTimeline.Add(new Level9Logic(this));
                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "", "")); //Guide ch4

                    m_lstGameTimeline.Add(new Level10Logic(this));
                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "Laser", ""));

                    break;

                //Chapter 3
                case 3:
                    m_mHero.ResetCombos(GameConstants.ComboKillReqChp3, GameConstants.ComboTimeLimChp3);

                    m_tmCurrent = new LevelTransitionScreen(GameConstants.IntroTransitionScreenChp3, 60);
                    m_tmCurrent.Initialize();
                    m_lstGameTimeline.Add(new Level11Logic(this));
                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "", "")); //Guide ch2

                    m_lstGameTimeline.Add(new Level12Logic(this));
                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "Bots", ""));

                    m_lstGameTimeline.Add(new Level13Logic(this));
                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "", ""));

                    m_lstGameTimeline.Add(new Level14Logic(this));
                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "", ""));

                    m_lstGameTimeline.Add(new Level15Logic(this));
                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "Machine Gun", ""));

                    break;

                //Chapter 4
                case 4:
                    m_mHero.ResetCombos(GameConstants.ComboKillReqChp4, GameConstants.ComboTimeLimChp4);

                    m_tmCurrent = new LevelTransitionScreen(GameConstants.IntroTransitionScreenChp4, 60);
                    m_tmCurrent.Initialize();
                    m_lstGameTimeline.Add(new Level16Logic(this));
                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "", "")); //Guide ch2

                    m_lstGameTimeline.Add(new Level17Logic(this));
                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "", ""));

                    m_lstGameTimeline.Add(new Level18Logic(this));
                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "", ""));

                    m_lstGameTimeline.Add(new Level19Logic(this));

                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "", ""));

                    m_lstGameTimeline.Add(new Level20Logic(this));
                    m_lstGameTimeline.Add(new LevelTransitionPostMortem(GameConstants.LevelTransitionScreenPM, this, "", ""));
                    // The win screen is the last queued entry, so it runs before the final
                    // empty-queue check in Update ends play.
                    m_lstGameTimeline.Add(new LevelTransitionScreen(GameConstants.WinScreenBackground, 60));

                    break;
            }
        }

        #endregion methods

        #region IGameEventListener Members

        /// <summary>
        /// Entity events go to the current timeline object only; before a timeline exists they are
        /// dropped.
        /// </summary>
        public void HandleEntityEvent(GameConstants.ENTITY_EVENT eEvent, GameObject gObj)
        {
            if(m_tmCurrent != null)
            {
                m_tmCurrent.HandleEntityEvent(eEvent, gObj);
            }
        }
        #endregion

        /// <summary>
        /// Draws a point in [0, Width) by [0, Height) and redraws while it lies within nMaxDist of
        /// the hero. The count allows three redraws and the third is kept without a distance check.
        /// The draw is not offset by the cushion, so a point such as (5, 100) falls left of X=20
        /// and is replaced with (50, 50).
        /// </summary>
        public Vector2 GenerateSpawnAroundPlayer(int nMaxDist)
        {
            Vector2  vValue = new Vector2(m_mapRandomGen.Next(m_mapBounds.Width), m_mapRandomGen.Next(m_mapBounds.Height));

            int nCountFailed = 2; //3 attempts
            while (nCountFailed >= 0)
            {
                float fDist = (m_mHero.m_vPosition - vValue).Length();
                if (fDist < nMaxDist)
                {
                    vValue.X = m_mapRandomGen.Next(m_mapBounds.Width);
                    vValue.Y = m_mapRandomGen.Next(m_mapBounds.Height);
                    nCountFailed--;
                }
                else
                {
                    nCountFailed = -1;
                }
            }

            if ( m_mapBounds.Contains(new Point((int)vValue.X, (int)vValue.Y)) == false)
            {
                vValue.X = 50;
                vValue.Y = 50;
            }

            return vValue;
        }

        public Vector2 GenerateSpawnAroundPlayer()
        {
            // Defaults the minimum distance from the hero to 256 pixels.
            return GenerateSpawnAroundPlayer(256);
        }

        /// <summary>
        /// Makes one roll in 0 to 99 that passes when it is at most nHighChance. In chapter 1 that
        /// is 7 in 100. Chapter 2 uses 2 in 100 one time in a hundred, otherwise 1 in 100, because
        /// a roll of 0 still passes. Chapter 3 uses 2 in 100, and chapter 4 uses 3 in 100 one time
        /// in 25, otherwise 1 in 100.
        /// </summary>
        public void SpawnRandomPowerup(GameLevelLogic logic, GameObject gObj)
        {
            int nLowChance = 100;
            int nHighChance = 6;

            if (m_nCurrentChapter == 2)
            {
                if (m_mapRandomGen.Next(100) == 1)
                {
                    //1% chance
                    nHighChance = 1;
                }
                else
                {
                    //0 chance
                    nHighChance = 0;
                }
            }

            if (m_nCurrentChapter == 3)
            {
                nHighChance = 1;
            }

            if (m_nCurrentChapter == 4)
            {
                if (m_mapRandomGen.Next(25) == 1)
                {
                    //4% chance
                    nHighChance = 2;
                }
                else
                {
                    //0 chance
                    nHighChance = 0;
                }
            }

            //Powerups - Health, Blue Bullets, Electric Chair, Bomb, extra life
            int nValue = Program.theGame.m_gameRandomGen.Next(nLowChance);
            
            
            if (nValue <= nHighChance)
            {
                // A second roll picks the type: 0 to 50 gives Health, 51 to 90 BlueBull, 91 to 92
                // ElectricChair and 93 to 99 Bomb.
                nValue = Program.theGame.m_gameRandomGen.Next(nLowChance);
                if (nValue <= 50)
                {
                    AddPowerupObject(new Health(gObj.m_vPosition, this));
                }
                else if (nValue <= 90)
                {
                    AddPowerupObject(new BlueBull(gObj.m_vPosition, this));
                }
                else if (nValue <= 92)
                {

                    //Only in chapter one/testing.
                    if (m_nCurrentChapter == 0)
                    {
                        if (m_mapRandomGen.Next(200) == 1)
                        {
                            AddPowerupObject(new ElectricChair(gObj.m_vPosition, this));
                        }
                    }
                    else
                    {
                        AddPowerupObject(new ElectricChair(gObj.m_vPosition, this));
                    }
                }
                else if (nValue <= 100 || m_mapRandomGen.Next(200) == 1)
                {
                    AddPowerupObject(new Bomb(gObj.m_vPosition, this));
                }

            }
            else
            {
                // When no regular powerup drops there is a 1 in 10000 chance of an extra life,
                // never in chapter 0.
                int nLifeChance = 10000;
                if (Program.theGame.m_gameRandomGen.Next(nLifeChance) == 1 && m_nCurrentChapter != 0)
                {
                    AddPowerupObject(new ExtraLife(gObj.m_vPosition, this));
                }
            }
        }


        #region Give things to the hero at the start

        /// <summary>
        /// Gives the rocket launcher and 5 land mines and sets 5 unspent points. The next score
        /// threshold is matched to that level: 4 times ScoreIncAmt plus InitialScoreReq.
        /// </summary>
        public void GiveChapter2Stuff()
        {
            m_mHero.AddWeapon(new Weapon(.4f, GameConstants.AMMO_TYPES.Rocket, m_mHero.m_nTeam, m_mHero, new GameSprite(GameConstants.RocketLauncherIcon)), true);
            m_mHero.AddItem(new GameItem(GameConstants.ITEM_TYPES.LandMines, GameConstants.LandMineIcon, 5), true);

            int nPoints = 5;

            m_mHero.m_abilities.nUnallocated = nPoints;
            m_mHero.m_nNextScoreNeeded = ((nPoints - 1) * GameConstants.ScoreIncAmt + GameConstants.InitialScoreReq);
        }

        /// <summary>
        /// Adds the shotgun, 5 acid spills and the flame thrower, whose 0.05 value is the smallest
        /// given here. It sets 7 points, so the threshold becomes 6 times ScoreIncAmt plus
        /// InitialScoreReq.
        /// </summary>
        public void GiveChapter3Stuff()
        {
            m_mHero.AddWeapon(new Weapon(.4f, GameConstants.AMMO_TYPES.Shotgun, m_mHero.m_nTeam, m_mHero, new GameSprite(GameConstants.ShotgunIcon)), true);
            m_mHero.AddItem(new GameItem(GameConstants.ITEM_TYPES.AcidSpill, GameConstants.AcidBottleIcon, 5), true);
            m_mHero.AddWeapon(new Weapon(.05f, GameConstants.AMMO_TYPES.Flame, m_mHero.m_nTeam, m_mHero, new GameSprite(GameConstants.FlameThrowerIcon)), true);
            
            int nPoints = 7;

            m_mHero.m_abilities.nUnallocated = nPoints;
            m_mHero.m_nNextScoreNeeded = ((nPoints - 1) * GameConstants.ScoreIncAmt + GameConstants.InitialScoreReq);
        }

        /// <summary>
        /// Adds the laser and 5 bots and sets 8 points, so the threshold becomes 7 times
        /// ScoreIncAmt plus InitialScoreReq.
        /// </summary>
        public void GiveChapter4Stuff()
        {
            m_mHero.AddWeapon(new Weapon(.2f, GameConstants.AMMO_TYPES.Laser, m_mHero.m_nTeam, m_mHero, new GameSprite(GameConstants.LaserIcon)), true);
            m_mHero.AddItem(new GameItem(GameConstants.ITEM_TYPES.Bots, GameConstants.BotsIcon, 5), true);

            int nPoints = 8;

            m_mHero.m_abilities.nUnallocated = nPoints;
            m_mHero.m_nNextScoreNeeded = ((nPoints - 1) * GameConstants.ScoreIncAmt + GameConstants.InitialScoreReq);
        }

        #endregion

        /// <summary>
        /// Objects whose position point lies inside the bounds are left alone. Otherwise each edge
        /// is tested with the collision rectangle and the position is pushed back in by that
        /// rectangle's size. With bounds X=20 and a collision rectangle 16 wide starting at X=12,
        /// position X becomes 36.
        /// </summary>
        public void EnsureInMap(GameObject gObj)
        {
            // Rectangle.Contains includes the left and top edges and excludes the right and bottom
            // ones.
            if (m_mapBounds.Contains(new Point((int)gObj.m_vPosition.X, (int)gObj.m_vPosition.Y)))
            {
                return;
            }

            if (gObj.m_colRect.X < m_mapBounds.X)
            {
                //out to the left.
                gObj.m_vPosition.X = m_mapBounds.X + gObj.m_colRect.Width;
            }

            if (gObj.m_colRect.Y < m_mapBounds.Y)
            {
                //out to the top.
                gObj.m_vPosition.Y = m_mapBounds.Y + gObj.m_colRect.Height;
            }

            //Out to the right.
            if (gObj.m_colRect.X + gObj.m_colRect.Width > m_mapBounds.X + m_mapBounds.Width)
            { 
                gObj.m_vPosition.X = (m_mapBounds.X + m_mapBounds.Width) - gObj.m_colRect.Width;
            }

            //Out to the bottom.
            if (gObj.m_colRect.Y + gObj.m_colRect.Height > m_mapBounds.Y + m_mapBounds.Height)
            {
                gObj.m_vPosition.Y = (m_mapBounds.Y + m_mapBounds.Height) - gObj.m_colRect.Height;
            }
        }
    }
}
