/*
 * Pop-up panel that opens two frames after a request, either only when the score beats the best
 * (Show) or always (ShowForce). Its two share handlers load the link and text from StaticSet and
 * then mark a share as started.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using MiniGame;

public class Share_PanelPopUp : MonoBehaviour
{

    public Image image;
    bool ShareIsFinish = false, ShareIsCompleted = false;
    string shareUrl = "http://share.example/",shareText = "share test";

    public void Show()
    {
        // The comparison is strict, so a score equal to the stored best does not open the panel.
        if (GameScoreManager.Instance.currentScore > LocalDataManager.Instance.GetBestScore())
        {
            ShowForce();
        }
    }

    public void ShowForce()
    {
        // The two-frame delay postpones activation rather than opening the panel immediately.
        Observable.TimerFrame(2).Subscribe(_ =>
        {
            gameObject.SetActive(true);
        });
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShareImage_Facebook()
    {
        FirebaseAnalyticsManager.Instance.LogEvent("ShareImage_Facebook");
        shareUrl = StaticSet.Instance.OpenURLStore;
        shareText = StaticSet.Instance.AppName;
        ShareStart();
    }

    public void Click_Share()
    {
        gameObject.SetActive(true);
        shareUrl = StaticSet.Instance.OpenURLStoreForShare;
        shareText = StaticSet.Instance.AppName;
        ShareStart();
    }

    void ShareStart()
    {
        // Marks a share as started and not yet completed; Update checks ShareIsFinish every frame.
        ShareIsFinish = true;
        ShareIsCompleted = false;
    }

    void Update()
    {
        if (ShareIsFinish)
        {
        }
    }
}
