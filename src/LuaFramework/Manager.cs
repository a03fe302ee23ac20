/// <summary>
/// 管理器的基类，由 AppFacade 按名字登记
/// </summary>
public class Manager : Base
{
}
