// Stand-in for an Xbox 360 controller, for machines where none is plugged in. Not a driver: it
// attaches an SDL virtual game controller, which MonoGame then reports as a connected pad on
// PlayerIndex.One, and each frame sets it from the keyboard: A from Enter, B from Backspace,
// the right stick from the arrow keys. TelbemexGameClass adds it when TELBEMEX_VIRTUAL_PAD=1.
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Telbemex
{
    public class VirtualGamePad : GameComponent
    {
        const string SdlLibrary = "libSDL2-2.0.so.0";
        const int SDL_JOYSTICK_TYPE_GAMECONTROLLER = 1;
        const int nButtonA = 0;
        const int nButtonB = 1;
        const int nAxisRightX = 2;
        const int nAxisRightY = 3;

        [DllImport(SdlLibrary)]
        static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);

        [DllImport(SdlLibrary)]
        static extern int SDL_JoystickDetachVirtual(int deviceIndex);

        [DllImport(SdlLibrary)]
        static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport(SdlLibrary)]
        static extern void SDL_JoystickClose(IntPtr joystick);

        [DllImport(SdlLibrary)]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        [DllImport(SdlLibrary)]
        static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        IntPtr joystick;
        int nDeviceIndex;

        public VirtualGamePad(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            nDeviceIndex = SDL_JoystickAttachVirtual(SDL_JOYSTICK_TYPE_GAMECONTROLLER, 6, 15, 0);
            if (nDeviceIndex >= 0)
            {
                joystick = SDL_JoystickOpen(nDeviceIndex);
            }
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            if (joystick == IntPtr.Zero)
            {
                return;
            }

            KeyboardState keys = Keyboard.GetState();
            SDL_JoystickSetVirtualButton(joystick, nButtonA, (byte)(keys.IsKeyDown(Keys.Enter) ? 1 : 0));
            SDL_JoystickSetVirtualButton(joystick, nButtonB, (byte)(keys.IsKeyDown(Keys.Back) ? 1 : 0));
            // SDL's axes grow down and to the right.
            SDL_JoystickSetVirtualAxis(joystick, nAxisRightX, StickFromKeys(keys, Keys.Left, Keys.Right));
            SDL_JoystickSetVirtualAxis(joystick, nAxisRightY, StickFromKeys(keys, Keys.Up, Keys.Down));
        }

        protected override void Dispose(bool disposing)
        {
            if (joystick != IntPtr.Zero)
            {
                SDL_JoystickClose(joystick);
                SDL_JoystickDetachVirtual(nDeviceIndex);
                joystick = IntPtr.Zero;
            }
            base.Dispose(disposing);
        }

        static short StickFromKeys(KeyboardState keys, Keys negative, Keys positive)
        {
            int nValue = 0;
            if (keys.IsKeyDown(negative))
                nValue -= short.MaxValue;
            if (keys.IsKeyDown(positive))
                nValue += short.MaxValue;
            return (short)nValue;
        }
    }
}
