/// <summary>
/// 角色信息（上报给SDK）
/// </summary>
public class PlayerInfo
{
}
