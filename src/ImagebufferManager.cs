using System;
using System.IO;
using UniRx;
using UnityEngine;

/// <summary>
/// Keeps downloaded images under Application.persistentDataPath.
/// </summary>
public class ImagebufferManager : Singleton<ImagebufferManager>
{
    protected ImagebufferManager() { }

    /// <summary>
    /// Calls back with the local path of the copy of url, downloading it only the first time.
    /// </summary>
    public void GetImage(Action<string> callback, string url, string filename)
    {
        string localPath = Path.Combine(Application.persistentDataPath, filename);
        if (File.Exists(localPath))
        {
            callback(localPath);
            return;
        }

        ObservableWWW.GetWWW(url).Subscribe(www =>
        {
            File.WriteAllBytes(localPath, www.bytes);
            callback(localPath);
        });
    }
}
