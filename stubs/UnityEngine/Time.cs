// Stands in for UnityEngine.Time: a fixed step of 1/targetFrameRate per frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time
        {
            get { return (float)StandIn.time; }
        }

        public static float deltaTime
        {
            get { return StandIn.deltaTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)StandIn.clock.Elapsed.TotalSeconds; }
        }

        public static float timeScale { get; set; } = 1;
    }
}
