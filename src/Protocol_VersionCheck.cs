/*
 * Sends StaticSet's app ID and version code, both cast to int, as a VersionCheck request with the
 * callback.
 */
using System;
using DefineType;

public class Protocol_VersionCheck
{
    public static void Request(Action<ResponseCode, string> callback)
    {
        Singleton<NetworkManager>.Instance.Send("VersionCheck", new { AppID = (int)Singleton<StaticSet>.Instance.AppID, AppVersionCode = (int)Singleton<StaticSet>.Instance.AppVersionCode }, callback);
    }
}
