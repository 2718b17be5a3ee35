using UnityEngine;
using UnityEngine.UI;

public class Main_Settings_Panel : MonoBehaviour
{
    public Toggle Toggle_Sound;
    public Toggle Toggle_BGM;

    /// <summary>
    /// Shows the current sound and music switches.
    /// </summary>
    public void OnEnable()
    {
        Toggle_Sound.isOn = Singleton<GameSettingManager>.Instance.IsSound;
        Toggle_BGM.isOn = Singleton<GameSettingManager>.Instance.IsBGM;
    }
}
