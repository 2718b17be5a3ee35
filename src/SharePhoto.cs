/*
 * Activates this object two frames after SetImg is called, using a UniRx frame timer.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;

public class SharePhoto : MonoBehaviour
{

    public Image img;

    public void SetImg()
    {
        Observable.TimerFrame(2).Subscribe(_ =>
        {
            gameObject.SetActive(true);
        });
    }
}
