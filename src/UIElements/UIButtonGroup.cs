/*
 * Holds a fixed-capacity set of buttons with exactly one selected once the first button is added.
 * The first added button is selected automatically. SelectNext and SelectPrevious wrap around the
 * filled buttons and ignore calls that come within 0.15 s of the last accepted step, using a time
 * supplied by the caller. Update and Draw forward to every array slot, so all slots must be filled
 * before they run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Telbemex.UIElements
{
    public class UIButtonGroup
    {
        /// <summary>
        /// Time of the last accepted step, in the same units as the caller's fCurrentTime. Rejected
        /// calls leave it unchanged.
        /// </summary>
        float fLastSelectTime;
        float fSelectionTimeout;

        public UIButton[] arButtons;

        UIButton uiButtonCurrent;
        public UIButton UiButtonCurrent
        {
            get { return uiButtonCurrent; }
            set { uiButtonCurrent = value; }
        }

        /// <summary>
        /// nButtonMax is the array capacity, nButtonCurrentCount the filled slots, and
        /// nButtonSelected the current index, which is -1 until the first add.
        /// </summary>
        int nButtonMax;
        int nButtonCurrentCount;
        int nButtonSelected;

        public UIButtonGroup(int nButtonCount)
        {
            fLastSelectTime = 0;
            fSelectionTimeout = 0.15f;

            arButtons = new UIButton[nButtonCount];
            nButtonMax = nButtonCount;
            nButtonCurrentCount = 0;
            nButtonSelected = -1;
        }

        /// <summary>
        /// nBtn must index a filled slot. The previous button is deselected first, so only one
        /// stays selected.
        /// </summary>
        public void SelectButton(int nBtn)
        {
            if (uiButtonCurrent != null)
            {
                uiButtonCurrent.Select(false);
            }

            nButtonSelected = nBtn;
            uiButtonCurrent = arButtons[nBtn];
            uiButtonCurrent.Select(true);
        }

        public void AddButton(UIButton uiButton)
        {
            // Adds beyond capacity are silently ignored.
            if (nButtonCurrentCount < nButtonMax)
            {
                if (nButtonCurrentCount == 0)
                {
                    nButtonSelected = 0;
                    uiButtonCurrent = uiButton;
                    uiButtonCurrent.Select(true);
                }
                
                arButtons[nButtonCurrentCount] = uiButton;

                nButtonCurrentCount++;
            }
        }
        
        public void SelectNext(float fCurrentTime)
        {
            if (nButtonCurrentCount == 0)
            {
                return;
            }

            // Example: last step at 1.00 and a call at 1.10 gives 0.10 < 0.15, so it is ignored. A
            // call at 1.20 is accepted.
            if (fCurrentTime - fLastSelectTime < fSelectionTimeout)
            {
                return;
            }

            fLastSelectTime = fCurrentTime;

            nButtonSelected++;
            // Wraps over filled buttons only. With three buttons, index 2 goes to 0.
            if (nButtonSelected >= nButtonCurrentCount)
            {
                nButtonSelected = 0;
            }

            uiButtonCurrent.Select(false);
            uiButtonCurrent = arButtons[nButtonSelected];
            uiButtonCurrent.Select(true);
        }

        public void SelectPrevious(float fCurrentTime)
        {
            if (nButtonCurrentCount == 0)
            {
                return;
            }

            if (fCurrentTime - fLastSelectTime < fSelectionTimeout)
            {
                return;
            }

            fLastSelectTime = fCurrentTime;

            nButtonSelected--;
            if (nButtonSelected < 0)
            {
                // With three buttons, index 0 wraps to 2.
                nButtonSelected = nButtonCurrentCount-1;
            }

            uiButtonCurrent.Select(false);
            uiButtonCurrent = arButtons[nButtonSelected];
            uiButtonCurrent.Select(true);
        }

        public void Update(GameTime gameTime)
        {
            // Visits every slot, not just the filled count, so an empty slot would be
            // dereferenced.
            foreach (UIButton uiBtn in arButtons)
            {
                uiBtn.Update(gameTime);
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            foreach (UIButton uiBtn in arButtons)
            {
                uiBtn.Draw(gameTime, spriteBatch);
            }
        }

        /// <summary>
        /// Example: capacity 4 makes a 3-slot array, copies indices 0 to 2, and stops when nInc
        /// reaches 3. The button in slot 3 is dropped and the counts fall by one.
        /// </summary>
        public void RemoveLastButton()
        {
            // Copies all but the last slot into a smaller array.
            UIButton[] arNewButtons = new UIButton[nButtonMax-1];

            int nInc = 0;
            foreach (UIButton uiBtn in arButtons)
            {
                arNewButtons[nInc] = uiBtn;
                nInc++;

                if (nInc == nButtonMax - 1)
                    break;
            }

            arButtons = arNewButtons;

            nButtonMax--;
            nButtonCurrentCount--;

            // Selection moves to the first button.
            SelectButton(0);
        }
    }
}
