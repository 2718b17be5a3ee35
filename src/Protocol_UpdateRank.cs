/*
 * Sends the score and kill count, with the device ID and nickname from InstantDeviceID, as an
 * UpdateRank request.
 */
using System;
using DefineType;

public class Protocol_UpdateRank
{
    public static void Request(Action<ResponseCode, string> callback, int score, int kill)
    {
        Singleton<NetworkManager>.Instance.Send("UpdateRank", new { DeviceID = Singleton<InstantDeviceID>.Instance.GetDeviceID(), NickName = Singleton<InstantDeviceID>.Instance.GetNickName(), Score = score, Kill = kill }, callback);
    }
}
