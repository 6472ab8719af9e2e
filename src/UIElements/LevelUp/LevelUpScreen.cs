/*
 * Lets the player spend unallocated ability points on a working copy of the hero's abilities, then
 * either commit or discard the edits. Initialize loads the assets, lays out five ability buttons
 * plus Accept and Undo, and builds the copy from the hero's set. Run is called once per frame: it
 * moves the selection, applies a pressed button, and refreshes the tooltip. It returns false only
 * after Accept has handed the copy to the hero and applied it. Draw lays out the current values in
 * rows that match the button positions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Telbemex.UIElements.LevelUp
{
    public class LevelUpScreen
    {
        Texture2D txMenuBackground;            // the menu background sprite
        Vector2 vBackgroundPosition;           // where to draw the menu background
        Song sgMenuMusic;                      // the background music
        SpriteFont sMenuItemFont;              // the font for the menu items
        UIButtonGroup uiMenuButtons;           // the menu buttons
        Core.SoundFXPlayer sndButtonSelected;  // sound to play when a selection is made
        Core.SoundFXPlayer sndButtonPressed;   // sound to play when a menu item is pressed
        /// <summary>
        /// Working set edited by this screen. The hero's own field is not assigned until Accept.
        /// </summary>
        GameObjects.Hero.AbilityAlloc abilities;
        GameObjects.GameMap m_Map;
        public static bool bCreated;
        string strToolTip;

        public LevelUpScreen() { }
        
        public void Initialize(GameObjects.GameMap map)
        {
            m_Map = map;

            txMenuBackground = Program.theGame.Content.Load<Texture2D>(
                GameConstants.LevelUpBackground);

            sgMenuMusic = Program.theGame.Content.Load<Song>(GameConstants.MenuScreenMusic);

            sndButtonSelected = new Core.SoundFXPlayer(GameConstants.MenuButtonSelectedSound, true, 1);
            sndButtonPressed = new Core.SoundFXPlayer(GameConstants.MenuButtonPressedSound, true, 1);

            // Background top-left corner. Button, value, tooltip and points positions are all
            // derived from it.
            vBackgroundPosition = new Vector2(145, 40);

            // setup the menu buttons
            float x = 34 + vBackgroundPosition.X;
            // Buttons stack in a column at X 179 from Y 120. Draw starts the value column at the
            // same Y with the same spacing, so both must change together.
            float y = 120;
            // the font used for the menu items
            sMenuItemFont = Program.theGame.Content.Load<SpriteFont>(GameConstants.MenuFontSmall);

            // Capacity 7 matches the five ability buttons plus Accept and Undo.
            uiMenuButtons = new UIButtonGroup(7 /* each menu item + save and cancel */ );
            UIButton newButton = new UIButton("Weapons", sMenuItemFont, new Vector2(x, y),
                sndButtonSelected, sndButtonPressed, GameConstants.AbilityWeapon);
            // The tag passed as the last argument is the value both switches in Run match against.
            uiMenuButtons.AddButton(newButton);
            y += GameConstants.AbilityButtonHeightSpacing;

            newButton = new UIButton("Vitality", sMenuItemFont, new Vector2(x, y),
                sndButtonSelected, sndButtonPressed, GameConstants.AbilityVitality);
            uiMenuButtons.AddButton(newButton);
            y += GameConstants.AbilityButtonHeightSpacing;
            
            newButton = new UIButton("Speed", sMenuItemFont, new Vector2(x, y),
                sndButtonSelected, sndButtonPressed, GameConstants.AbilitySpeed);
            uiMenuButtons.AddButton(newButton);
            y += GameConstants.AbilityButtonHeightSpacing;

            newButton = new UIButton("Health", sMenuItemFont, new Vector2(x, y),
                sndButtonSelected, sndButtonPressed, GameConstants.AbilityHealth);
            uiMenuButtons.AddButton(newButton);
            y += GameConstants.AbilityButtonHeightSpacing;

            newButton = new UIButton("Physique", sMenuItemFont, new Vector2(x, y),
                sndButtonSelected, sndButtonPressed, GameConstants.AbilityPhysique);
            uiMenuButtons.AddButton(newButton);
            // The extra 35 below Physique gives the shared row for Accept and Undo, placed side by
            // side at X 245 and 345.
            y += 35;

            newButton = new UIButton("Accept", sMenuItemFont,
                new Vector2(
                    vBackgroundPosition.X + 100,
                    y),
                sndButtonSelected, sndButtonPressed, GameConstants.AcceptTag);
            uiMenuButtons.AddButton(newButton);

            newButton = new UIButton("Undo", sMenuItemFont,
                new Vector2(
                    vBackgroundPosition.X + 200,
                    y),
                sndButtonSelected, sndButtonPressed, GameConstants.UndoTag);
            uiMenuButtons.AddButton(newButton);

            Program.theGame.GameInput.DisableWithTimeout(0.5f);

            //copy over the hero's abilities
            abilities = new GameObjects.Hero.AbilityAlloc(m_Map.m_mHero.m_abilities);
        }

        public bool Run(GameTime gameTime)
        {
            // Both selection moves receive the current total game time in seconds.
            if (Program.theGame.GameInput.IsNextMenuButtonPressed(false))
                uiMenuButtons.SelectNext((float)gameTime.TotalGameTime.TotalSeconds);
            if (Program.theGame.GameInput.IsPreviousMenuButtonPressed(false))
                uiMenuButtons.SelectPrevious((float)gameTime.TotalGameTime.TotalSeconds);

            uiMenuButtons.Update(gameTime);

            if (uiMenuButtons.UiButtonCurrent.BPressed)
            {
                // enum the buttons
                uiMenuButtons.UiButtonCurrent.BPressed = false;
                string strBtnCurrent = uiMenuButtons.UiButtonCurrent.StrTag;
                switch (strBtnCurrent)
                {
                    case GameConstants.AbilityWeapon:
                        // Every ability branch increments only while HasPointsToAllocate is true
                        // and the value is below its max, and each increment takes one point from
                        // nUnallocated, so the points plus the skills stay constant. For example,
                        // with Weapons one below its max, a press raises it to the max and costs
                        // one point, and further presses change nothing.
                        if (abilities.HasPointsToAllocate() && abilities.nWeapon <
                            GameObjects.Hero.AbilityAlloc.nMaxWeaponSkill)
                        {
                            abilities.nWeapon++;
                            abilities.nUnallocated--;
                        }
                        
                        break;
                    case GameConstants.AbilityVitality:
                        if (abilities.HasPointsToAllocate() && abilities.nVitality <
                            GameObjects.Hero.AbilityAlloc.nMaxVitality)
                        {
                            abilities.nVitality++;
                            abilities.nUnallocated--;
                        }
                        break;
                    case GameConstants.AbilitySpeed:
                        if (abilities.HasPointsToAllocate() && abilities.nSpeed <
                            GameObjects.Hero.AbilityAlloc.nMaxSpeed)
                        {
                            abilities.nSpeed++;
                            abilities.nUnallocated--;
                        }
                        break;
                    case GameConstants.AbilityHealth:
                        if(abilities.HasPointsToAllocate() && abilities.nHealth < 
                            GameObjects.Hero.AbilityAlloc.nMaxHealth)
                        {
                            abilities.nHealth++;
                            abilities.nUnallocated--;
                        }

                        break;
                    case GameConstants.AbilityPhysique:
                        if (abilities.HasPointsToAllocate() && abilities.nPhysique <
                            GameObjects.Hero.AbilityAlloc.nMaxPhysique)
                        {
                            abilities.nPhysique++;
                            abilities.nUnallocated--;
                        }
                        break;
                    case GameConstants.AcceptTag:
                        // Accept hands the working set to the hero and calls ApplyAbilities. It is
                        // the only path that makes Run return false.
                        m_Map.m_mHero.m_abilities = abilities;
                        m_Map.m_mHero.ApplyAbilities();
                        return false;
                    case GameConstants.UndoTag:
                        // Undo discards the edits by rebuilding the working set from the hero's
                        // current abilities.
                        abilities = new GameObjects.Hero.AbilityAlloc(m_Map.m_mHero.m_abilities);
                        break;
                    default:
                        break;
                }
            }

            // The tooltip is refreshed on every call from the selected button, not only on a
            // press. An unmatched tag leaves the previous text in place.
            switch (uiMenuButtons.UiButtonCurrent.StrTag)
            {
                case GameConstants.AbilityWeapon:
                    strToolTip = "Increase the number of\nbullets fired and increase\nyour firing rate.";
                    break;
                case GameConstants.AbilityVitality:
                    strToolTip = "Increase your available\nenergy pool.";
                    break;
                case GameConstants.AbilitySpeed:
                    strToolTip = "Increase your running speed.";
                    break;
                case GameConstants.AbilityHealth:
                    strToolTip = "Increase your total health.";
                    break;
                case GameConstants.AbilityPhysique:
                    strToolTip = "Increase the damage\ndone when running into\nenemies.";
                    break;
                case GameConstants.AcceptTag:
                    strToolTip = "Accept your changes.";
                    break;
                case GameConstants.UndoTag:
                    strToolTip = "Undo your current point\nallocation.";
                    break;
                default:
                    break;
            }
            return true;
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            spriteBatch.Draw(txMenuBackground, vBackgroundPosition, Color.White);
            uiMenuButtons.Draw(gameTime, spriteBatch);


            // The value column sits at X 349 (145 + 204) from Y 120, the same start and spacing as
            // the button column, so each "n of max" lines up with its button.
            Vector2 vPosition =
                new Vector2(vBackgroundPosition.X + 204, 
                    120);

            spriteBatch.DrawString(sMenuItemFont, abilities.nWeapon.ToString() + " of " + GameObjects.Hero.AbilityAlloc.nMaxWeaponSkill, vPosition, 
                Color.White);
            vPosition.Y += GameConstants.AbilityButtonHeightSpacing;

            spriteBatch.DrawString(sMenuItemFont, abilities.nVitality.ToString() + " of " + GameObjects.Hero.AbilityAlloc.nMaxVitality, vPosition, 
                Color.White);
            vPosition.Y += GameConstants.AbilityButtonHeightSpacing;

            spriteBatch.DrawString(sMenuItemFont, abilities.nSpeed.ToString() + " of " + GameObjects.Hero.AbilityAlloc.nMaxSpeed, vPosition, 
                Color.White);
            vPosition.Y += GameConstants.AbilityButtonHeightSpacing;

            spriteBatch.DrawString(sMenuItemFont, abilities.nHealth.ToString() + " of " + GameObjects.Hero.AbilityAlloc.nMaxHealth, vPosition, 
                Color.White);
            vPosition.Y += GameConstants.AbilityButtonHeightSpacing;

            spriteBatch.DrawString(sMenuItemFont, abilities.nPhysique.ToString() + " of " + GameObjects.Hero.AbilityAlloc.nMaxPhysique, vPosition,
                Color.White);

            // strToolTip stays null until Run sets it, so a Draw before the first Run skips the
            // tooltip.
            if (strToolTip != null)
            {
                // The tooltip is drawn at (157, 292) and relies on its embedded newlines to wrap.
                spriteBatch.DrawString(sMenuItemFont, strToolTip, 
                    new Vector2(
                        vBackgroundPosition.X + 12, 
                        vBackgroundPosition.Y + 252), 
                    Color.White);
            }

            // The remaining points are drawn in red at (150, 45), just inside the background's
            // top-left corner.
            Vector2 vPoints = new Vector2(vBackgroundPosition.X + 5, 
                vBackgroundPosition.Y + 5);

            spriteBatch.DrawString(sMenuItemFont, "Pts : " + abilities.nUnallocated.ToString(), 
                vPoints, 
                Color.Red);


        }

        public void Shutdown() { }
    }
}
