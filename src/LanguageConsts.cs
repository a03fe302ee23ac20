/// <summary>
/// 语言版本常量，与 DebugConsts.LanguageType 的值相同
/// </summary>
public class LanguageConsts
{
    public const int Traditional_Chinese = 2;
    public const int English = 3;
}
