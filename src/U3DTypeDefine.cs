/// <summary>
/// Holds string constants for the SDK version tag, notify class name, config path and Unity player
/// Java class.
/// </summary>
public class U3DTypeDefine {

    public const string U3D_SDK_VERSION = "VERSION_1.3";

    public const string NOTIFY_CLASS = "U3DTypeSDK";
    public const string Type_SDK_CONFIG_PATH = "/Type_u3d/recourse/TypeSDKConfig.xml";

    public const string UNIYT_TO_ANDROID_CLASS = "com.unity3d.player.UnityPlayer";
}
