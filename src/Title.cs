/*
 * Waits two frames after starting, then loads the scene named "GameStart" followed by StaticSet's
 * SceneName.
 */
using UnityEngine;
using UniRx;
using System;
using UnityEngine.SceneManagement;

public class Title : MonoBehaviour
{
    static Action<long> rs;
    void Start()
    {
       Observable.TimerFrame(2).Subscribe(_ =>
       {
           SceneManager.LoadScene("GameStart" + Singleton<StaticSet>.Instance.SceneName);
       });
    }
}
