using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Globoid;
using Microsoft.Xna.Framework;

// Runs MainGame as Program does, with a script that plays it through SDL's virtual gamepad, one step a frame.
static class GamePlay
{
    /// <summary>
    /// Indices follow SDL's game-controller button and axis order. Buttons and axes are numbered
    /// separately, so A and StickX are both 0.
    /// </summary>
    public const int A = 0, B = 1, X = 2, Y = 3, Start = 6, StickX = 0, StickY = 1, RightTrigger = 5;

    [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
    [DllImport("libSDL2-2.0.so.0")] static extern IntPtr SDL_JoystickOpen(int index);
    [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte down);
    [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
    [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickDetachVirtual(int index);
    [DllImport("libSDL2-2.0.so.0")] static extern void SDL_JoystickUpdate();
    [DllImport("libSDL2-2.0.so.0")] static extern uint SDL_GetWindowID(IntPtr window);
    [DllImport("libSDL2-2.0.so.0")] static extern int SDL_PushEvent(byte[] sdlEvent);

    static IntPtr pad;

    public static void Connect()
    {
        // Attaches a virtual joystick with 6 axes, 15 buttons and no hats, then opens it by the
        // index SDL returns.
        pad = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
    }

    public static void Disconnect()
    {
        // Detaches device index 0, which matches the pad only when it was the first joystick
        // attached.
        SDL_JoystickDetachVirtual(0);
    }

    // The window's focus, as the window system reports it: SDL_WINDOWEVENT, FOCUS_GAINED or FOCUS_LOST.
    public static void Focus(Game game, bool gained)
    {
        // 56 bytes is the size of an SDL_Event. The window ID sits at byte 8 and the window event
        // kind at byte 12.
        byte[] sdlEvent = new byte[56];
        BitConverter.GetBytes(0x200).CopyTo(sdlEvent, 0);
        BitConverter.GetBytes(SDL_GetWindowID(game.Window.Handle)).CopyTo(sdlEvent, 8);
        sdlEvent[12] = (byte)(gained ? 12 : 13);
        SDL_PushEvent(sdlEvent);
    }

    // Axis and Button update the joystick at once, as the game may run several frames before SDL's next events when it catches up.
    public static void Axis(int axis, short value)
    {
        SDL_JoystickSetVirtualAxis(pad, axis, value);
        SDL_JoystickUpdate();
    }

    static void Button(int button, byte down)
    {
        SDL_JoystickSetVirtualButton(pad, button, down);
        SDL_JoystickUpdate();
    }

    // Presses and releases a button, a few frames each.
    public static IEnumerable Press(int button)
    {
        Button(button, 1);
        // Three frames down and three up, so the game sees the release and re-arms its
        // once-per-press flags before the next press.
        for (int i = 0; i < 3; i++) yield return null;
        Button(button, 0);
        for (int i = 0; i < 3; i++) yield return null;
    }

    public static IEnumerable Push(int axis, short value)
    {
        Axis(axis, value);
        for (int i = 0; i < 3; i++) yield return null;
        Axis(axis, 0);
        for (int i = 0; i < 3; i++) yield return null;
    }

    public static IGameMode Mode(MainGame game)
    {
        return Field<IGameMode>(game, "currentMode");
    }

    public static T Field<T>(object owner, string name)
    {
        // GetField returns null for an unknown name, so a mistyped name fails here with a
        // NullReferenceException.
        return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    // Waits, a frame at a time, until the condition holds.
    public static IEnumerable Until(Func<bool> condition)
    {
        while (!condition()) yield return null;
    }

    // Plays the script until it ends (then the game is told to exit) or the game exits by itself.
    public static void Play(Func<MainGame, IEnumerable> script, int maxFrames = 5000)
    {
        // As at the program's start.
        GameHelper.HighScore = new Highscore();
        GameHelper.Seed = 1;
        GameHelper.Skill = 2;
        GameHelper.NeedsPlayer = true;
        GameHelper.device = null;
        // Not disposed: once SDL has quit, Mesa's GLX crashes on the next game's GL context.
        MainGame game = new MainGame();
        Connect();
        Runner runner = new Runner(game, script(game).GetEnumerator(), maxFrames);
        game.Components.Add(runner);
        game.Run();
        Disconnect();
        // The runner stores the exception and lets the game exit, so a failure surfaces here after
        // Run returns instead of inside the game loop.
        if (runner.Failure != null)
            throw runner.Failure;
    }

    class Runner : GameComponent
    {
        readonly Stack<IEnumerator> steps = new Stack<IEnumerator>();
        readonly int maxFrames;
        int frame;
        public Exception Failure;

        public Runner(Game game, IEnumerator script, int maxFrames) : base(game)
        {
            steps.Push(script);
            this.maxFrames = maxFrames;
        }

        // One step a frame; a step that is itself a script is stepped into.
        public override void Update(GameTime gameTime)
        {
            try
            {
                // The frame limit stops a script whose Until condition never holds.
                if (frame++ > maxFrames)
                    throw new TimeoutException("the script did not end in " + maxFrames + " frames");
                while (steps.Count > 0)
                {
                    // A finished script is popped so its parent resumes in the same frame. Only a
                    // plain yield ends the frame.
                    if (!steps.Peek().MoveNext())
                        steps.Pop();
                    else if (steps.Peek().Current is IEnumerable)
                        steps.Push(((IEnumerable)steps.Peek().Current).GetEnumerator());
                    else
                        return;
                }
                Game.Exit();
            }
            catch (Exception e)
            {
                Failure = e;
                Game.Exit();
            }
        }
    }
}
