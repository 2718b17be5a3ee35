/*
 * Buttons of the optional-update prompt. Both hide the prompt and its VersionCheck container, then
 * continue with GameVersionChecker.NextStep(). OK first opens the store URL.
 */
using UnityEngine;
using MiniGame;

public class Main_NewUpdateAvailable_Panel : MonoBehaviour
{
    public void Click_No()
    {
        Singleton<GameVersionChecker>.Instance.Main_NewUpdateAvailable_Panel.SetActive(false);
        Singleton<GameVersionChecker>.Instance.VersionCheck.SetActive(false);

        Singleton<GameVersionChecker>.Instance.NextStep();
    }

    public void Click_OK()
    {
        Application.OpenURL(Singleton<StaticSet>.Instance.OpenURLStore);

        Singleton<GameVersionChecker>.Instance.Main_NewUpdateAvailable_Panel.SetActive(false);
        Singleton<GameVersionChecker>.Instance.VersionCheck.SetActive(false);

        Singleton<GameVersionChecker>.Instance.NextStep();
    }
}
