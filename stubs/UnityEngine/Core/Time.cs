// Stands in for UnityEngine.Time: every value comes from the frame clock (FrameClock.Step), so time
// here is the game's own, not the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }
}
