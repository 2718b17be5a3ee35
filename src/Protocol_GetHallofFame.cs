/*
 * Asks the server for "GetHallofFame" with this device's ID and passes the response code and text
 * to the callback.
 */
using System;
using DefineType;

public class Protocol_GetHallofFame
{
    public static void Request(Action<ResponseCode, string> callback)
    {
        Singleton<NetworkManager>.Instance.Send("GetHallofFame", new { DeviceID = Singleton<InstantDeviceID>.Instance.GetDeviceID() }, callback);
    }
}
