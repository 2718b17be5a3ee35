/*
 * Handles the Escape key, which Unity also raises for the Android back button, by closing one open
 * panel per press. Panels are checked in a fixed priority order, from the cross-promotion popup
 * through the reward, shop and result-comment panels. The first active panel is hidden and the
 * press ends there. If no panel is open, the exit panel is toggled, but only on the main screen
 * outside gameplay and the result panel.
 */
using UnityEngine;

public class BackButtonManager : Singleton<BackButtonManager>
{
    public Main_Exit_Panel main_Exit_Panel;
    public GameObject gamePlay_UI;
    public GameObject main;
    public GameObject main_Rank_Panel;
    public GameObject main_Settings_Panel;
    public GameObject popUp_CrossPromotion_Normal;
    //==================================================================================

    protected BackButtonManager() { }


    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CheckBackButton();
        }
    }

    void CheckBackButton()
    {
        //PopUp_CrossPromotion_Normal

        if (popUp_CrossPromotion_Normal == null)
        {
            // GameObject.Find returns active objects only, so the popup is found once it is shown.
            popUp_CrossPromotion_Normal = GameObject.Find("PopUp_CrossPromotion_Normal");
        }
        if ( popUp_CrossPromotion_Normal != null)
        {
            if (popUp_CrossPromotion_Normal.activeSelf)
            {
                popUp_CrossPromotion_Normal.SetActive(false);
                return;
            }
        }

        if (Main.Instance.main_RewardGold.gameObject.activeSelf)
        {
            Main.Instance.main_RewardGold.gameObject.SetActive(false);
            return;
        }
        if (Main.Instance.main_FreeGold.gameObject.activeSelf)
        {
            Main.Instance.main_FreeGold.gameObject.SetActive(false);
            return;
        }
        if (main_Rank_Panel.activeSelf)
        {
            main_Rank_Panel.SetActive(false);
            return;
        }
        if (main_Settings_Panel.activeSelf)
        {
            main_Settings_Panel.SetActive(false);
            return;
        }
        if (Main.Instance.Main_Tutorial_Panel.activeSelf)
        {
            Main.Instance.Main_Tutorial_Panel.SetActive(false);
            return;
        }
        if (Main.Instance.main_Shop_Panel.gameObject.activeSelf)
        {
            Main.Instance.main_Shop_Panel.gameObject.SetActive(false);
            return;
        }
        if (Main.Instance.result_Comment_1_Panel.gameObject.activeSelf)
        {
            Main.Instance.result_Comment_1_Panel.gameObject.SetActive(false);
            return;
        }
        if (Main.Instance.result_Comment_2_Panel.gameObject.activeSelf)
        {
            Main.Instance.result_Comment_2_Panel.gameObject.SetActive(false);
            return;
        }

        // A paused game is resumed, but there is no return, so the remaining checks still run in
        // the same press.
        if (GamePlay.Instance.gamePauseUI.gameObject.activeSelf)
        {
            GamePlay.Instance.gamePauseUI.Click_Continue();
        }

        // The exit panel is never toggled while the result panel is open, the main screen is
        // inactive, or the gameplay UI is showing.
        if (Main.Instance.result_Panel.gameObject.activeSelf)
        {
            return;
        }

        if (!main.activeSelf)
        {
            return;
        }

        if (gamePlay_UI.activeSelf)
        {
            return;
        }


        // A second press while the exit panel is shown hides it again.
        if (!main_Exit_Panel.gameObject.activeSelf)
        {
            main_Exit_Panel.Show();
        }
        else
        {
            main_Exit_Panel.Hide();
        }        
    }
}
