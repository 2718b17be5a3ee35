/*
 * Fire button. A click sets isRun for two seconds and locks further clicks for five seconds, while
 * a radial image fills from empty to full over that lock. OnEnable clears both flags so a
 * re-enabled button can be clicked at once.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A 버튼: 발사버튼
/// </summary>
public class AttackButton : MonoBehaviour
{
    /// <summary>
    /// isRun is true for 2 s after a click. isRunButton is the 5 s click lock.
    /// </summary>
    public bool isRun = false;
    bool isRunButton = false;

    public Image circleImg;

    private float m_MoveVariable;

    public void OnEnable()
    {
        isRunButton = false;
        isRun = false;
    }

    public void ClickButton()
    {
        if (isRunButton == false)
        {
            isRunButton = true;
            isRun = true;

            m_MoveVariable = 0.0f;

            // Tweens m_MoveVariable from 0 to 1 over 5 s, copying it into fillAmount on each
            // update. Completion releases the click lock.
            DOTween.To(() => m_MoveVariable, x => m_MoveVariable = x, 1f, 5f).OnUpdate(() =>
            {
                circleImg.fillAmount = m_MoveVariable;
            }).OnComplete(() =>
            {
                isRunButton = false;
            });

            // This timer is independent of the tween, so isRun drops at 2 s, well before the lock
            // ends at 5 s.
            Observable.Timer(System.TimeSpan.FromSeconds(2.0f)).Subscribe(_ =>
            {
                isRun = false;
            });
        }
    }
}
