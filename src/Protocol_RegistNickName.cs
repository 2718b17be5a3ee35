/*
 * Sends a RegistNickName request with the device ID and given nickname; NetworkManager gets the
 * callback.
 */
using System;
using DefineType;

public class Protocol_RegistNickName
{
    public static void Request(Action<ResponseCode, string> callback, string nickName)
    {
        Singleton<NetworkManager>.Instance.Send("RegistNickName", new { DeviceID = Singleton<InstantDeviceID>.Instance.GetDeviceID(), NickName = nickName }, callback);
    }
}
