/*
 * Store-review prompt shown when forced or while "SetComment_2" is still 0. Buttons 1 and 3 set
 * the flag to 1 so later unforced calls stay hidden, and button 3 also opens the store URL. Button
 * 2 only closes the prompt, so it can appear again later.
 */
using UnityEngine;
using UnityEngine.UI;

public class Result_Comment_2_Panel : MonoBehaviour
{
    public void Show(bool isForce)
	{
        if (isForce || PlayerPrefs.GetInt("SetComment_2") == 0)
        {
            gameObject.SetActive(true);
        }
	}

    public void Hide()
	{
        gameObject.SetActive(false);
	}

    public void ClickButton_1()
    {
        PlayerPrefs.SetInt("SetComment_2", 1);
        Hide();
    }

    public void ClickButton_2()
    {
        Hide();
    }

    public void ClickButton_3()
    {
        PlayerPrefs.SetInt("SetComment_2", 1);
        Application.OpenURL(StaticSet.Instance.OpenURLStore);
        Hide();
    }
}
