/*
 * Runs a two-step tutorial tracked in the PlayerPrefs key "IsTutorial": 0 shows the first panel, 1
 * shows the second, and 2 means finished. Reset hides both panels, then rewinds a stored 1 to 0 or
 * marks the tutorial as ended when 2 is stored.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public GameObject GameTutorial_in_1;
    public GameObject GameTutorial_in_2;
    bool endTutorial;
    void Start()
    {

    }

    public void Reset()
    {
        GameTutorial_in_1.SetActive(false);
        GameTutorial_in_2.SetActive(false);
        if (PlayerPrefs.GetInt("IsTutorial", 0) == 1)
        {
            PlayerPrefs.SetInt("IsTutorial", 0);
        }
        else if (PlayerPrefs.GetInt("IsTutorial", 0) == 2)
        {
            endTutorial = true;
        }
    }
    public void CheckTutorial()
    {
        if (endTutorial == false)
        {
            // Each call advances one step and saves it, so the next call shows the next panel.
            if (PlayerPrefs.GetInt("IsTutorial", 0) == 0)
            {
                GameTutorial_in_1.SetActive(true);
                GameTutorial_in_2.SetActive(false);
                PlayerPrefs.SetInt("IsTutorial", 1);
            }
            else if (PlayerPrefs.GetInt("IsTutorial", 0) == 1)
            {
                GameTutorial_in_1.SetActive(false);
                GameTutorial_in_2.SetActive(true);
                PlayerPrefs.SetInt("IsTutorial", 2);
            }
            else
            {
                // Any other stored value reaches here; Reset hides both panels, and a stored 2
                // blocks later checks.
                Reset();
            }
        }
    }
}
