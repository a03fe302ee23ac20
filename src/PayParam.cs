/// <summary>
/// 支付参数
/// </summary>
public class PayParam
{
    public string id;
    public float price;
    public string oderId;
    public string extendInfo;
}
