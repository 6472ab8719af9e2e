/*
 * Holds one HUD message: its text, how long it stays, its colour (crimson unless given) and an
 * optional sound. Only the four-argument constructor sets a sound, loading it through the game's
 * content manager; the others leave it null.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Telbemex.UIElements.HUD {
    public class ScreenMessage {
        public string strMessage;
        public float fDuration;
        public Color msgColor;
        public SoundEffect sndEffect;

        public ScreenMessage(string msg, float fDur) {
            strMessage = msg;
            fDuration = fDur;
            msgColor = Color.Crimson;
            sndEffect = null;
        }

        public ScreenMessage(string msg, float fDur, Color cl) {
            strMessage = msg;
            fDuration = fDur;
            msgColor = cl;
            sndEffect = null;

        }

        public ScreenMessage(string msg, float fDur, Color cl, string strSndPath) {
            strMessage = msg;
            fDuration = fDur;
            msgColor = cl;
            sndEffect = Program.theGame.Content.Load<SoundEffect>(strSndPath);
        }
    }
}
