// Stands in for the Type SDK's Unity entry U3DTypeSDK: each call goes to a TypeBonjour bridge.
using System.Globalization;

public class U3DTypeSDK
{
    public static U3DTypeSDK Instance = new U3DTypeSDK();

    Bonjour_Type_Base bonjour = new TypeBonjour();

    public void InitSDK()
    {
        bonjour.initSDK();
    }

    public void Login()
    {
        bonjour.ShowLogin();
    }

    public void Logout()
    {
        bonjour.ShowLogout();
    }

    public void ActionPayCurrentOrder(PayParam param)
    {
        U3DTypeBaseData data = new U3DTypeBaseData();
        data.SetData("id", param.id);
        data.SetData("price", param.price.ToString(CultureInfo.InvariantCulture));
        data.SetData("oderId", param.oderId);
        data.SetData("extendInfo", param.extendInfo);
        bonjour.PayItem(data);
    }

    public void CallBind()
    {
        bonjour.DoAnyFunction("CallBind", new U3DTypeBaseData());
    }

    public U3DTypeBaseData GetPlatformData()
    {
        return bonjour.GetPlatformData();
    }

    public U3DTypeBaseData GetUserData()
    {
        return bonjour.GetUserData();
    }
}
