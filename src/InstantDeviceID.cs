using System;

/// <summary>
/// This device's id, made once and then kept, and the player's nickname ("" until one is set).
/// </summary>
public class InstantDeviceID : Singleton<InstantDeviceID>
{
    protected InstantDeviceID() { }

    public string GetDeviceID()
    {
        string deviceID = Singleton<LocalDataManager>.Instance.GetData("DeviceID");
        if (deviceID == null)
        {
            deviceID = Guid.NewGuid().ToString("N");
            Singleton<LocalDataManager>.Instance.SetData("DeviceID", deviceID);
        }
        return deviceID;
    }

    public string GetNickName()
    {
        return Singleton<LocalDataManager>.Instance.GetData("NickName") ?? string.Empty;
    }

    public void SetNickName(string nickName)
    {
        Singleton<LocalDataManager>.Instance.SetData("NickName", nickName);
    }
}
