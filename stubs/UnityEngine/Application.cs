// Stands in for UnityEngine.Application, Screen and SleepTimeout.
namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return StandIn.platform; }
        }

        public static string dataPath
        {
            get { return StandIn.dataPath; }
        }

        public static string streamingAssetsPath
        {
            get { return StandIn.dataPath + "/StreamingAssets"; }
        }

        public static string persistentDataPath
        {
            get { return StandIn.persistentDataPath; }
        }

        public static string temporaryCachePath
        {
            get { return StandIn.temporaryCachePath; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        /// <summary>
        /// Only records the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            StandIn.openedUrls.Add(url);
        }

        /// <summary>
        /// Only sets StandIn.quit; Unity shuts the player down.
        /// </summary>
        public static void Quit()
        {
            StandIn.quit = true;
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return StandIn.screenWidth; }
        }

        public static int height
        {
            get { return StandIn.screenHeight; }
        }

        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
