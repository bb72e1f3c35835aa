// Stands in for the game console's controller: a keyboard-driven SDL2 virtual game controller
// in the SDL2 library that MonoGame DesktopGL ships, which MonoGame's GamePad reads like a real
// one. Its keys are listed in README.md, "Controller stand-in".
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ThatOrangeGuy
{
    /// <summary>
    /// The console's controller played from the keyboard. Attached when no real controller is
    /// connected, so it is PlayerIndex.One; each update copies the keyboard onto its buttons and
    /// axes, which GamePad.GetState shows from the next frame on.
    /// </summary>
    internal class VirtualGamePad : GameComponent
    {
        private const string Sdl = "libSDL2-2.0.so.0";

        [DllImport(Sdl)]
        private static extern int SDL_NumJoysticks();

        [DllImport(Sdl)]
        private static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);

        [DllImport(Sdl)]
        private static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport(Sdl)]
        private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        [DllImport(Sdl)]
        private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        /// <summary>
        /// SDL_JOYSTICK_TYPE_GAMECONTROLLER: SDL maps its buttons and axes in SDL_GameController order.
        /// </summary>
        private const int GameControllerType = 1;

        /// <summary>
        /// Each key and the SDL_GameControllerButton it holds down.
        /// </summary>
        private static readonly (Keys Key, int Button)[] buttonKeys =
        {
            (Keys.Space, 0),   // A
            (Keys.X, 1),       // B
            (Keys.C, 2),       // X
            (Keys.Escape, 4),  // Back
            (Keys.Enter, 6),   // Start
            (Keys.Up, 11),     // D-pad up
            (Keys.Down, 12),   // D-pad down
            (Keys.Left, 13),   // D-pad left
            (Keys.Right, 14),  // D-pad right
        };

        /// <summary>
        /// True once the stand-in is attached; it is then pad One and its presses are the keyboard's.
        /// </summary>
        public static bool Attached { get; private set; }

        private readonly IntPtr joystick;

        private VirtualGamePad(Game game, IntPtr joystick)
            : base(game)
        {
            this.joystick = joystick;
        }

        /// <summary>
        /// Attaches the stand-in if no controller is connected and has the game update it. Call it
        /// after the game is constructed (which starts SDL) and before it runs.
        /// </summary>
        public static void Attach(Game game)
        {
            if (SDL_NumJoysticks() > 0)
                return;

            int index = SDL_JoystickAttachVirtual(GameControllerType, 6, 15, 0);
            IntPtr joystick = SDL_JoystickOpen(index);
            if (index < 0 || joystick == IntPtr.Zero)
                throw new InvalidOperationException("SDL could not attach the virtual game controller.");

            game.Components.Add(new VirtualGamePad(game, joystick));
            Attached = true;
        }

        /// <summary>
        /// Copies the keyboard onto the controller.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            KeyboardState keys = Keyboard.GetState();

            foreach ((Keys key, int button) in buttonKeys)
                SDL_JoystickSetVirtualButton(joystick, button, (byte)(keys.IsKeyDown(key) ? 1 : 0));

            // Right stick (camera): J/L left/right, I/K up/down, as SDL's axes run (down is positive).
            SDL_JoystickSetVirtualAxis(joystick, 2, Stick(keys, Keys.J, Keys.L));
            SDL_JoystickSetVirtualAxis(joystick, 3, Stick(keys, Keys.I, Keys.K));

            // Triggers rest at the axis minimum.
            SDL_JoystickSetVirtualAxis(joystick, 4, keys.IsKeyDown(Keys.A) ? short.MaxValue : short.MinValue);
            SDL_JoystickSetVirtualAxis(joystick, 5, keys.IsKeyDown(Keys.S) ? short.MaxValue : short.MinValue);
        }

        private static short Stick(KeyboardState keys, Keys negative, Keys positive)
        {
            if (keys.IsKeyDown(negative))
                return short.MinValue;
            return keys.IsKeyDown(positive) ? short.MaxValue : (short)0;
        }
    }
}
