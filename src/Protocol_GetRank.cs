/*
 * Asks the server for "GetRank" with this device's ID and hands the response to the callback.
 */
using System;
using DefineType;

public class Protocol_GetRank
{
    public static void Request(Action<ResponseCode, string> callback)
    {
        Singleton<NetworkManager>.Instance.Send("GetRank", new { DeviceID = Singleton<InstantDeviceID>.Instance.GetDeviceID() }, callback);
    }
}
