/*
 * Stores the sound and music switches in encrypted local storage and mirrors them in anti-cheat
 * booleans that other code reads. Awake loads each switch. The On and Off methods write the stored
 * value first and then set the field.
 */
using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine;

public class GameSettingManager : Singleton<GameSettingManager>
{
    public ObscuredBool IsSound = true;
    public ObscuredBool IsBGM = true;

    protected GameSettingManager() { }

    //==================================================================================

    public void Awake()
    {
        // A missing setting defaults to on and is saved as 1. Any stored text other than 1 or 0
        // leaves the field at its initial value of true.
        if (GetSetting("IsSound") == null)
        {
            IsSound = true;
            SetSetting("IsSound", "1");
        }
        else if (GetSetting("IsSound").Equals("1"))
        {
            IsSound = true;
        }
        else if (GetSetting("IsSound").Equals("0"))
        {
            IsSound = false;
        }

        if (GetSetting("IsBGM") == null)
        {
            IsBGM = true;
            SetSetting("IsBGM", "1");
        }
        else if (GetSetting("IsBGM").Equals("1"))
        {
            IsBGM = true;
        }
        else if (GetSetting("IsBGM").Equals("0"))
        {
            IsBGM = false;
        }
    }

    public void BGM_On()
    {
        SetSetting("IsBGM", "1");
        IsBGM = true;
    }

    public void BGM_Off()
    {
        SetSetting("IsBGM", "0");
        IsBGM = false;
    }

    public void Sound_On()
    {
        SetSetting("IsSound", "1");
        IsSound = true;
    }

    public void Sound_Off()
    {
        SetSetting("IsSound", "0");
        IsSound = false;
    }

    public string GetSetting(string key)
    {
        string rStr = null;
        // The key is the setting name used as a tag in LocalData_<AppID>.es, for example tag IsBGM
        // in LocalData_39.es. Null is returned when the tag is absent.
        if (ES2.Exists("LocalData_" + (int)Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + key))
        {
            rStr = ES2.Load<string>("LocalData_" + (int)Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + key + "&encrypt=true");
        }
        return rStr;
    }

    public void SetSetting(string key, string value)
    {
        ES2.Save(value, "LocalData_" + (int)Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + key + "&encrypt=true");
    }
}
