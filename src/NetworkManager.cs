using System;
using System.Text;
using DefineType;
using JsonFx.Json;
using UniRx;
using UnityEngine;

/// <summary>
/// Client of the game server: posts a protocol's JSON to ServerURL/ProtocolName and answers its
/// callback with the response code and data. The last request is kept in Easy Save, with its
/// callback, until answered, so Start_HTTPRequest can send it again after NetworkLost was shown.
/// </summary>
public class NetworkManager : Singleton<NetworkManager>
{
    public string ServerURL = "http://localhost:8080";
    public GameObject NetworkLost;
    /// <summary>
    /// While true a request shows MGSceneManager's loading view until it is answered.
    /// </summary>
    public bool IsViewLoading = true;

    private Action<ResponseCode, string> callback;

    private class Response
    {
        public ResponseCode ResponseCode;
        public string Data;
    }

    protected NetworkManager() { }

    public void Send(string protocolName, object request, Action<ResponseCode, string> callback)
    {
        NetworkData data = new NetworkData();
        data.ProtocolName = protocolName;
        data.JSONString = JsonWriter.Serialize(request);

        this.callback = callback;
        ES2.Save(data, SavePath());
        Post(data, callback);
    }

    public void Start_HTTPRequest()
    {
        if (ES2.Exists(SavePath()))
        {
            Post(ES2.Load<NetworkData>(SavePath()), callback);
        }
    }

    private void Post(NetworkData data, Action<ResponseCode, string> answer)
    {
        if (IsViewLoading)
        {
            Singleton<MGSceneManager>.Instance.SetLoadingView(true);
        }

        ObservableWWW.Post(ServerURL + "/" + data.ProtocolName, Encoding.UTF8.GetBytes(data.JSONString))
            .Subscribe(text =>
            {
                ES2.Delete(SavePath());
                Singleton<MGSceneManager>.Instance.SetLoadingView(false);

                Response response = JsonReader.Deserialize<Response>(text);
                if (answer != null)
                {
                    answer(response.ResponseCode, response.Data);
                }
            }, error =>
            {
                Singleton<MGSceneManager>.Instance.SetLoadingView(false);
                NetworkLost.SetActive(true);
            });
    }

    private string SavePath()
    {
        return "NetworkData_" + (int)Singleton<AppSwitch>.Instance.AppID + ".es?tag=Request";
    }
}
