/*
 * A shared singleton holding the current scene's asset id, which is null until set.
 */
namespace com.game.scene
{
    public class SceneParser
    {
        public static readonly SceneParser Instance = new SceneParser();

        // 当前加载场景的资源id
        public string AssetsId;
    }
}
