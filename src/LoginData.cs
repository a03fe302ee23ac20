/// <summary>
/// 登录返回的数据
/// </summary>
public class LoginData
{
    /// <summary>
    /// These are four plain string fields with no checks, and each is null until set.
    /// </summary>
    public string account;
    public string token;
    public string extra;
    public string login_type;
}
