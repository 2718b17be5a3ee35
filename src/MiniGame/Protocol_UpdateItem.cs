/*
 * Sends the device ID and the local item list to the server as "UpdateItem"; the optional callback
 * receives the response code and text.
 */
using System;
using DefineType;

namespace MiniGame
{
    public class Protocol_UpdateItem
    {
        public static void Request(Action<ResponseCode, string> callback = null)
        {
            Singleton<NetworkManager>.Instance.Send("UpdateItem", new { DeviceID = Singleton<InstantDeviceID>.Instance.GetDeviceID(), ItemList = Singleton<LocalDataManager>.Instance.GetItemList() }, callback);
        }
    }
}
