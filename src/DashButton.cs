/*
 * Dash button driven by two flags. After a click, isRun stays true for two seconds, while
 * isRunButton blocks further clicks until a five-second DOTween tween of m_MoveVariable from 0 to
 * 1 completes. OnEnable clears both flags.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class DashButton : MonoBehaviour {
    public bool isRun;
    public Image circleImg;
    bool isRunButton = false;
    float m_MoveVariable = 0;

    public void OnEnable() {
        isRunButton = false;
        isRun = false;
    }

    public void ClickButton() {
        if(!isRunButton) {
            isRunButton = true;
            isRun = true;

            m_MoveVariable = 0;
            DOTween.To(() => m_MoveVariable, (x) => m_MoveVariable = x, 1f, 5f)
            .OnUpdate(() => {

            })
            .OnComplete(() => {
                isRunButton = false;
            });

            Observable.Timer(System.TimeSpan.FromSeconds(2))
            .Subscribe(_ => {
                isRun = false;
            });

        }
    }
}
