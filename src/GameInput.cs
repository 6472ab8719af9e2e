/*
 * Wraps XNA gamepad, keyboard and mouse polling for one player index into game-level queries such
 * as menu navigation, firing, pausing and movement, and also controls gamepad vibration. Many
 * queries detect a fresh press by comparing the live state with gpPrev or ksPrev. Only PostUpdate
 * refreshes those snapshots, so each frame should run the queries first and call PostUpdate last.
 * The menu and confirm queries return false while input is disabled, and Update counts down a
 * timed disable set by DisableWithTimeout. The direction, weapon, item, run, pause and
 * view-controls queries ignore the disable flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Telbemex
{
    public class GameInput
    {
        /// <summary>
        /// When true, the exit, B, skip, menu-navigation and select queries all return false.
        /// </summary>
        bool disableInput;
        /// <summary>
        /// True only while the current disable came from DisableWithTimeout, which tells Update to
        /// count it down.
        /// </summary>
        bool disabledWithTimeout;
        /// <summary>
        /// Seconds left on a timed disable; Update subtracts the frame time from it.
        /// </summary>
        float fDisableTimeout;

        public bool DisableInput
        {
            get { return disableInput; }
            // Setting the property either way cancels any pending timeout, so a manual disable
            // lasts until it is cleared manually.
            set { disableInput = value; disabledWithTimeout = false; }
        }

        /// <summary>
        /// Every query reads this pad, and the per-player keyboard overload uses it too; the
        /// constructor sets it to player one.
        /// </summary>
        public PlayerIndex currentPlayerIndex;

        /// <summary>
        /// Last strength passed to StartVibration, kept so ResumeVibration can restore it after
        /// PauseVibration; StopVibration zeroes it.
        /// </summary>
        public float fCurrentVib;

        /// <summary>
        /// Snapshots from the last PostUpdate; an edge-triggered check is true only when a button
        /// is down now and was up in this snapshot.
        /// </summary>
        public GamePadState gpPrev;
        public KeyboardState ksPrev;

        public GameInput()
        {
            disableInput = false;
            disabledWithTimeout = false;
            currentPlayerIndex = PlayerIndex.One;
        }

        public void StartVibration(float fVibrationAmt)
        {
            GamePad.SetVibration(currentPlayerIndex, fVibrationAmt, fVibrationAmt);
            fCurrentVib = fVibrationAmt;
        }

        public bool IsViewControlsKeyPressed()
        {
            // Reads the keyboard without a player index and does not consult the disable flag, so
            // it still answers while input is disabled.
            if (GamePad.GetState(currentPlayerIndex).Buttons.Y == ButtonState.Pressed
                || Keyboard.GetState().IsKeyDown(Keys.Y))
                return true;

            return false;
        }

        public void PauseVibration()
        {
            GamePad.SetVibration(currentPlayerIndex, 0, 0);
        }

        public void ResumeVibration()
        {
            GamePad.SetVibration(currentPlayerIndex, fCurrentVib, fCurrentVib);
        }

        public void StopVibration()
        {
            fCurrentVib = 0.0f;
            GamePad.SetVibration(currentPlayerIndex, 0, 0);
        }

        public void DisableWithTimeout(float fTimeout)
        {
            // Calling this again restarts the countdown from the new value.
            fDisableTimeout = fTimeout;
            disabledWithTimeout = true;
            disableInput = true;
        }

        public void DeterminePlayerIndex()
        {
        }

        public bool IsControllerConnected()
        {
            return GamePad.GetState(currentPlayerIndex).IsConnected;
        }

        public void Update(GameTime gameTime)
        {
            // Example: after DisableWithTimeout(0.5f) at 60 frames per second, each Update removes
            // about 0.0167, so input returns after roughly 30 frames, once the value drops below
            // zero; disabledWithTimeout stays true afterwards, but this branch needs both flags.
            if (disabledWithTimeout && disableInput)
            {
                fDisableTimeout -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (fDisableTimeout < 0)
                {
                    disableInput = false;
                }
            }
        }

        public bool IsExitKeyPressed()
        {
            if (disableInput)
                return false;

            // Level-triggered: returns true on every frame that Back or Escape is held, not just
            // the first.
            if (GamePad.GetState(currentPlayerIndex).Buttons.Back == ButtonState.Pressed
                || Keyboard.GetState(currentPlayerIndex).IsKeyDown(Keys.Escape))
                return true;
            
            return false;
        }

        public bool IsBPressed()
        {
            if (disableInput)
                return false;
            // Gamepad only; true on the first frame that B goes down.
            if (GamePad.GetState(currentPlayerIndex).Buttons.B == ButtonState.Pressed)
                if(gpPrev.Buttons.B != ButtonState.Pressed)
                    return true;
            return false;
        }

        public bool IsSkipKeyPressed()
        {
            if (disableInput)
                return false;
            if (GamePad.GetState(currentPlayerIndex).Buttons.A == ButtonState.Pressed)
                if (gpPrev.Buttons.A != ButtonState.Pressed)
                    return true;

            // Unlike the A button, Space is not compared with ksPrev, so holding it reports true
            // on every frame.
            if (Keyboard.GetState(currentPlayerIndex).IsKeyDown(Keys.Space))
                return true;

            return false;
        }

        public bool IsNextMenuButtonPressed(bool bLeftRight)
        {
            if (disableInput)
                return false;

            // bLeftRight picks the stick axis: right on X for horizontal menus, or down (negative
            // Y in XNA) for vertical ones. A held stick deflection returns true on every frame,
            // while the D-pad is edge-triggered.
            if (bLeftRight)
            {
                if (GamePad.GetState(currentPlayerIndex).ThumbSticks.Left.X > 0)
                    return true;
            }
            else
            {
                if (GamePad.GetState(currentPlayerIndex).ThumbSticks.Left.Y < 0)
                    return true;
            }

            // D-pad Down and Right both count as next, whatever the value of bLeftRight; the Down
            // key is level-triggered.
            if (GamePad.GetState(currentPlayerIndex).DPad.Down == ButtonState.Pressed)
                if (gpPrev.DPad.Down != ButtonState.Pressed)
                    return true;

            if (GamePad.GetState(currentPlayerIndex).DPad.Right == ButtonState.Pressed)
                if(gpPrev.DPad.Right != ButtonState.Pressed)
                    return true;

            if (Keyboard.GetState(currentPlayerIndex).IsKeyDown(Keys.Down))
                return true;

            return false;
        }

        public bool IsPreviousMenuButtonPressed(bool bLeftRight)
        {
            if (disableInput)
                return false;

            // Mirrors IsNextMenuButtonPressed: stick left on X or up (positive Y), D-pad Up or
            // Left on the first frame, or the Up key held.
            if (bLeftRight)
            {
                if (GamePad.GetState(currentPlayerIndex).ThumbSticks.Left.X < 0)
                    return true;
            }
            else
            {
                if (GamePad.GetState(currentPlayerIndex).ThumbSticks.Left.Y > 0)
                    return true;
            }

            if (GamePad.GetState(currentPlayerIndex).DPad.Up == ButtonState.Pressed)
                if (gpPrev.DPad.Up != ButtonState.Pressed)
                    return true;

            if (GamePad.GetState(currentPlayerIndex).DPad.Left == ButtonState.Pressed)
                if (gpPrev.DPad.Left != ButtonState.Pressed)
                    return true;

            if (Keyboard.GetState(currentPlayerIndex).IsKeyDown(Keys.Up))
                return true;

            return false;
        }

        public bool IsSelectButtonPressed()
        {
            if (disableInput)
                return false;

            if (GamePad.GetState(currentPlayerIndex).Buttons.A == ButtonState.Pressed)
                if (gpPrev.Buttons.A != ButtonState.Pressed)
                    return true;

            // Here Space is edge-checked against ksPrev, so one press selects only once.
            if (Keyboard.GetState(currentPlayerIndex).IsKeyDown(Keys.Space) && !ksPrev.IsKeyDown(Keys.Space))
                return true;

            return false;
        }

        /// <summary>
        /// Adds unit steps onto the caller's vector without clearing it, with positive Y pointing
        /// down; opposite inputs cancel and diagonals are not normalized, so W plus D starting from
        /// zero gives (1, -1).
        /// </summary>
        public void GetDirection(ref Vector2 vDirection)
        {
            if (Keyboard.GetState(currentPlayerIndex).IsKeyDown(Keys.S) ||
                GamePad.GetState(currentPlayerIndex).ThumbSticks.Left.Y < 0)
                vDirection.Y += 1.0f;

            if (Keyboard.GetState(currentPlayerIndex).IsKeyDown(Keys.A) ||
                GamePad.GetState(currentPlayerIndex).ThumbSticks.Left.X < 0)
                vDirection.X -= 1.0f;

            if (Keyboard.GetState(currentPlayerIndex).IsKeyDown(Keys.W) ||
                GamePad.GetState(currentPlayerIndex).ThumbSticks.Left.Y > 0)
                vDirection.Y -= 1.0f;

            if (Keyboard.GetState(currentPlayerIndex).IsKeyDown(Keys.D) ||
                GamePad.GetState(currentPlayerIndex).ThumbSticks.Left.X > 0)
                vDirection.X += 1.0f;
        }

        public void GetDirectionShooting(ref Vector2 vDirection)
        {
            // Overwrites the vector with the right stick read through a circular dead zone; there
            // is no keyboard path, and Y keeps the pad's up-is-positive sign, unlike GetDirection.
            vDirection = GamePad.GetState(currentPlayerIndex, GamePadDeadZone.Circular).ThumbSticks.Right;
        }

        public bool IsNextWeaponKeyPressed()
        {
            // Q or the right shoulder, each edge-triggered, so holding either one advances only
            // once.
            if ((Keyboard.GetState(currentPlayerIndex).IsKeyDown(Keys.Q) && !ksPrev.IsKeyDown(Keys.Q))
                || (GamePad.GetState(currentPlayerIndex).Buttons.RightShoulder == ButtonState.Pressed) && gpPrev.Buttons.RightShoulder != ButtonState.Pressed)
                return true;

            return false;
        }

        public bool IsNextItemKeyPressed()
        {
            if ((Keyboard.GetState(currentPlayerIndex).IsKeyDown(Keys.E) && !ksPrev.IsKeyDown(Keys.E))
                || (GamePad.GetState(currentPlayerIndex).Buttons.LeftShoulder == ButtonState.Pressed) && gpPrev.Buttons.LeftShoulder != ButtonState.Pressed)
                return true;

            return false;
        }

        public bool IsUseCurrentItemKeyPressed()
        {
            // The mouse right button is level-triggered and A is edge-triggered, but the right
            // trigger must be past 0.2 both now and in the previous snapshot, so it registers from
            // the second held frame onward and then on every frame.
            if (Mouse.GetState().RightButton == ButtonState.Pressed ||
                (GamePad.GetState(currentPlayerIndex).Buttons.A == ButtonState.Pressed && gpPrev.Buttons.A != ButtonState.Pressed) ||
                (GamePad.GetState(currentPlayerIndex).Triggers.Right > 0.2f && gpPrev.Triggers.Right > 0.2f))
                return true;

            return false;
        }

        public bool IsRunKeyPressed()
        {
            // Z is level-triggered; the left trigger, like the right trigger above, needs two
            // consecutive frames past 0.2.
            if (Keyboard.GetState(currentPlayerIndex).IsKeyDown(Keys.Z) ||
                (GamePad.GetState(currentPlayerIndex).Triggers.Left > 0.2f && gpPrev.Triggers.Left > 0.2f))
                return true;

            return false;
        }

        public bool IsPausePressed()
        {
            if ((Keyboard.GetState(currentPlayerIndex).IsKeyDown(Keys.P) && !ksPrev.IsKeyDown(Keys.P))
                || (GamePad.GetState(currentPlayerIndex).Buttons.Start == ButtonState.Pressed) && gpPrev.Buttons.Start != ButtonState.Pressed)
                return true;

            return false;
        }

        public void PostUpdate()
        {
            // Must run after every query in a frame; calling it earlier makes the current and
            // previous states match, so the edge checks miss presses.
            ksPrev = Keyboard.GetState(currentPlayerIndex);
            gpPrev = GamePad.GetState(currentPlayerIndex);
        }

      
    }
}
