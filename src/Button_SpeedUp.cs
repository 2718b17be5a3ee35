/*
 * Offers a speed-up button a set time after each CheckTimer call; clicking it scales
 * Time.timeScale until other code resets it. Only one delay timer is kept at a time, and disabling
 * the component cancels that timer and hides the button.
 */
using UnityEngine;
using System;
using UniRx;
using DG.Tweening;
using BehaviorDesigner.Runtime;

public class Button_SpeedUp : MonoBehaviour
{
    public GameObject Button;
    public float speedUpScale = 5f;
    public double speedUpShowTime = 5;

    private IDisposable CheckTimerDispose = Disposable.Empty;

    public void OnEnable()
    {
        // Both values are parsed from balance data each time the component is enabled.
        speedUpShowTime = double.Parse(Singleton<BalanceDataManager>.Instance.GetData("SpeedUpWaitingTime"));
        speedUpScale = float.Parse(Singleton<BalanceDataManager>.Instance.GetData("SpeedUp"));
    }

    public void CheckTimer()
    {
        Button.SetActive(false);
        // Cancels any pending reveal, so calling again restarts the delay.
        CheckTimerDispose.Dispose();
        CheckTimerDispose = Disposable.Empty;
        CheckTimerDispose = Observable.Timer(System.TimeSpan.FromSeconds(speedUpShowTime)).Subscribe(_ =>
        {
            Button.SetActive(true);
        });
    }

    public void ClickButton()
    {
        // This scale stays in effect after the click; MoveDownLine's completion sets timeScale
        // back to 1.
        Time.timeScale = speedUpScale;
        CheckTimerDispose.Dispose();
        CheckTimerDispose = Disposable.Empty;
        Button.SetActive(false);
    }

    public void OnDisable()
    {
        CheckTimerDispose.Dispose();
        CheckTimerDispose = Disposable.Empty;
        Button.SetActive(false);
    }
}
