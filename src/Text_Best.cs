/*
 * Fills the best-score label each time it is enabled. The ranking data's MyRank.BestScore is used
 * when both rankData and MyRank are non-null. Otherwise the locally stored best is used if it is
 * above zero. In all other cases the label is left empty.
 */
using UnityEngine;
using MiniGame;
using UnityEngine.UI;

public class Text_Best : MonoBehaviour {

    public Text bestText;

    void Start () {
    }

    void Update () {
    }

    public void OnEnable()
    {
        if (RankingManager.Instance.rankData != null && RankingManager.Instance.rankData.MyRank != null)
        {
            // Server rank data takes priority over the local best whenever it is present.
            bestText.GetComponent<LocalizationItem>().SetText(RankingManager.Instance.rankData.MyRank.BestScore);
        }
        else
        {
            if (LocalDataManager.Instance.GetBestScore() > 0)
            {
                bestText.GetComponent<LocalizationItem>().SetText(LocalDataManager.Instance.GetBestScore());
            }
            else
            {
                bestText.text = string.Empty;
            }
        }
    }
}
