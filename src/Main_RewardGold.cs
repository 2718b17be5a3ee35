/*
 * Popup that shows a gold amount in bold rich text and then activates itself. The one-argument
 * Show reads the Free or Video amount from balance data, and the two-argument Show uses the given
 * count only for Honey. Any other pairing leaves the previous text in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class Main_RewardGold : MonoBehaviour
{
    public enum GetType
    {
        Free,
        Video,
        Honey
    }

    public Text Text_RewardGold;

    public void Show(GetType getType)
    {
        if (getType == GetType.Free)
        {
            Text_RewardGold.text = "<b>" + BalanceDataManager.Instance.GetData("freeRewardGold") + "</b>";
        }
        else if (getType == GetType.Video)
        {
            Text_RewardGold.text = "<b>" + BalanceDataManager.Instance.GetData("movieAdsRewardGold") + "</b>";
        }

        gameObject.SetActive(true);
	}

    public void Show(GetType getType, int count)
    {
        if (getType == GetType.Honey)
        {
            Text_RewardGold.text = "<b>" + count + "</b>";
        }

        gameObject.SetActive(true);
    }

    public void Hide()
	{
        gameObject.SetActive(false);
	}
}
