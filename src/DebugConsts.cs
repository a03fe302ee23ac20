/// <summary>
/// 调试与运行设置：语言版本、更新地址、静态配置服务器地址、日志开关
/// </summary>
public class DebugConsts
{
    public enum LanguageType
    {
        Simplified = 1,
        Traditional = 2,
        English = 3
    }

    // 当前语言版本，取 LanguageType 的值
    public static int LanguageVersion = (int)LanguageType.Simplified;

    // 资源更新地址，由 ServerCfg 的 intranetUpdateUrl 设置（不用静态配置服务器时保持此处的值）
    public static string UpdateUrl = string.Empty;

    // 静态配置服务器地址，来自 config.txt 或 PlayerPrefs 的 staServerUrl
    public static string StaServerUrl = string.Empty;

    public static bool isUseStaServer = true;

    public static bool PrintLog = true;
}
