// Stand-in of the Unity engine (4.x script API), written from the game's calls: input, application,
// screen, time and log, fed by the host through Engine.
using System;

namespace UnityEngine
{
    public enum KeyCode { None, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow, A, D, S, W }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.Keys.Contains(key);
        public static bool anyKey => Engine.Keys.Count > 0 || inputString != "";
        public static string inputString => Engine.Typed;

        public static bool GetButton(string buttonName) => buttonName == "Jump" && GetKey(KeyCode.Space);

        /// <summary>Horizontal: right arrow or D against left arrow or A; Vertical: up arrow or W against down arrow or S.</summary>
        public static float GetAxisRaw(string axisName) =>
            axisName == "Horizontal" ? Axis(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A)
            : axisName == "Vertical" ? Axis(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S) : 0;

        static float Axis(KeyCode plus, KeyCode plus2, KeyCode minus, KeyCode minus2) =>
            (GetKey(plus) || GetKey(plus2) ? 1 : 0) - (GetKey(minus) || GetKey(minus2) ? 1 : 0);
    }

    public static class Application
    {
        public static int loadedLevel => Engine.level;
        public static int levelCount => Engine.Scenes.Count;
        public static string persistentDataPath => Environment.CurrentDirectory;

        /// <summary>Takes effect at the end of the step.</summary>
        public static void LoadLevel(int index) => Engine.pendingLevel = index;
        public static void Quit() => Engine.Quitting = true;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static bool showCursor = true;
    }

    public static class Time
    {
        public static float deltaTime => fixedDeltaTime;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("warning: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }
}
