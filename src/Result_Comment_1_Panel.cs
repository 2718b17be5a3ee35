/*
 * Rating popup. Show opens it only while the PlayerPrefs key "SetComment_1" is 0, which is also
 * what an unset key returns. Each rate button lights one radio image and stores a value from 1 to
 * 5. Click_OK saves the rating, which keeps the popup from showing again, logs a matching
 * analytics event and opens the second panel for ratings of 4 or 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class Result_Comment_1_Panel : MonoBehaviour
{
    public GameObject[] radioImgs;
    /// <summary>
    /// Defaults to 5, so pressing OK without choosing a rating records 5 and opens the second
    /// panel.
    /// </summary>
    public int rate = 5;

    public void Show()
    {
        if (PlayerPrefs.GetInt("SetComment_1") == 0)
        {
            gameObject.SetActive(true);
        }
    }
    

    public void Click_OK()
    {
        // Any stored rating from 1 to 5 is nonzero, so later Show calls stay hidden.
        PlayerPrefs.SetInt("SetComment_1", rate);
        gameObject.SetActive(false);

        if (rate == 4 || rate == 5)
        {
            // Passes true so the second panel opens even if its own flag is already set.
            Main.Instance.result_Comment_2_Panel.Show(true);
        }

        if(rate == 1)
        {
            FirebaseAnalyticsManager.Instance.LogEvent("Rate_1");
        }
        else if(rate == 2)
        {
            FirebaseAnalyticsManager.Instance.LogEvent("Rate_2");
        }
        else if(rate == 3)
        {
            FirebaseAnalyticsManager.Instance.LogEvent("Rate_3");
        }
        else if(rate == 4)
        {
            FirebaseAnalyticsManager.Instance.LogEvent("Rate_4");
        }
        else if(rate == 5)
        {
            FirebaseAnalyticsManager.Instance.LogEvent("Rate_5");
        }
    }

    public void Click_Rate_1()
    {
        foreach (GameObject obj in radioImgs)
        {
            obj.SetActive(false);
        }

        // Rating n lights radioImgs[n-1], so the array needs at least five entries.
        radioImgs[0].SetActive(true);

        rate = 1;
    }

    public void Click_Rate_2()
    {
        foreach (GameObject obj in radioImgs)
        {
            obj.SetActive(false);
        }

        radioImgs[1].SetActive(true);

        rate = 2;
    }

    public void Click_Rate_3()
    {
        foreach (GameObject obj in radioImgs)
        {
            obj.SetActive(false);
        }

        radioImgs[2].SetActive(true);

        rate = 3;
    }

    public void Click_Rate_4()
    {
        foreach (GameObject obj in radioImgs)
        {
            obj.SetActive(false);
        }

        radioImgs[3].SetActive(true);

        rate = 4;
    }

    public void Click_Rate_5()
    {
        foreach (GameObject obj in radioImgs)
        {
            obj.SetActive(false);
        }

        radioImgs[4].SetActive(true);

        rate = 5;
    }

	public void Hide()
	{
        gameObject.SetActive(false);
	}
}
