/*
 * Shows a purchase screen on a blue background while the game runs in demo mode. If the player
 * answers yes, it shows a wait message for up to 30 seconds; otherwise it finishes at once. Update
 * ends the transition as soon as the game is no longer a demo, and sets the exit-game flag on
 * completion when asked to. Draw restarts the sprite batch to clear the screen first.
 */
using Telbemex.GameObjects;
using Telbemex.GameStates;
using Telbemex.GameStates.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace Telbemex.Levels {
    class PurchaseTransition : LevelTransitionScreen {
        PurchaseScreen psPurchase;
        bool bWaitToVerify;
        float fWaitTime;

        GameMap theMap;
        bool bExitTheGameAfter;

        public PurchaseTransition(GameMap gameMap, bool bExitNow)
            : base("", -1) {
            theMap = gameMap;

            bExitTheGameAfter = bExitNow;
         }

        /// <summary>
        /// base.Initialize is not called, so the input timeout and button texture of the base
        /// screen are skipped; this class's Draw never uses them.
        /// </summary>
        public override void Initialize() {
            

            psPurchase = new PurchaseScreen();
            PauseGame = true;
            fWaitTime = 30;

        }

         public override void Update(GameTime gameTime) {
            // There is no return here, so the rest of Update still runs this frame after
            // completion is set.
            if (!Program.theGame.IsDemo()) {
                IsComplete = true;
            }

             if (bWaitToVerify) {
                 // Counts down from 30 seconds; during the wait, only the demo check above can end
                 // the screen earlier.
                 fWaitTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                 if (fWaitTime <= 0) {
                     if (bExitTheGameAfter) {
                         m_bExitGame = true;
                     }
                     IsComplete = true;
                     return;
                 }
             }
             else {
                 psPurchase.Update(gameTime);

                 if (psPurchase.bDone) {
                     // Any exit answer other than YesTag is treated as a refusal and ends the
                     // transition at once.
                     if (psPurchase.strExitParam == GameConstants.YesTag) {
                         bWaitToVerify = true;
                     }
                     else {
                         if (bExitTheGameAfter) {
                             m_bExitGame = true;
                         }
                         IsComplete = true;
                     }
                 }
             }
            
         }

         public override void Draw(SpriteBatch spBatch, GameTime gameTime) {
             {
                 // Restarts the batch so the blue clear happens before this frame's drawing; Begin
                 // blends straight alpha, as the content is built.
                 spBatch.End();
                 spBatch.GraphicsDevice.Clear(Color.Blue);
                 spBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);


                 if (bWaitToVerify) {
                     string strLoading = "PLEASE WAIT...";
                     // Half the measured size is subtracted from (320, 240) to centre the text on
                     // that point: a 200-by-20 string is drawn at (220, 230).
                     Vector2 vCenter = theMap.m_HUD.m_hudFont.MeasureString(strLoading);

                     vCenter.X /= 2;
                     vCenter.Y /= 2;

                     spBatch.DrawString(theMap.m_HUD.m_hudFont, strLoading, new Vector2(320, 240) - vCenter, Color.White);
                 }
                 else {
                     
                     psPurchase.Draw(spBatch, gameTime);
                 }

             }
         }

         public override void Destroy() {
         }


    }
}
