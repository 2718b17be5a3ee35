/*
 * Sends a SocialLogin request with the device ID and SessionManager's session type, handing the
 * callback to NetworkManager.
 */
using System;
using DefineType;

public class Protocol_SocialLogin
{
    public static void Request(Action<ResponseCode, string> callback)
    {
        Singleton<NetworkManager>.Instance.Send("SocialLogin", new { DeviceID = Singleton<InstantDeviceID>.Instance.GetDeviceID(), SessionType = Singleton<SessionManager>.Instance.GetSessionType() }, callback);
    }
}
