/*
 * Nickname entry dialog. Click_OK cuts the input to 9 characters and clears it entirely if any
 * character is not an ASCII letter or digit. It sends a registration request only for non-empty
 * text. On success, the callback stores the name locally, clears the field, closes the dialog and
 * sets the PlayerPrefs flag IsButton_NickName.
 */
using UnityEngine;
using UnityEngine.UI;
using MiniGame;
using System.Text.RegularExpressions;

public class Result_SetNickName_Panel : MonoBehaviour
{
    public InputField inputField_SetNickName;    // name set

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Click_Cancel()
    {
        this.gameObject.SetActive(false);
    }

    public void Click_OK()
    {
        //check null!
        if (inputField_SetNickName.text.Length > 0)
        {
            // Example: "abcdefghijk" becomes "abcdefghi".
            if (inputField_SetNickName.text.Length > 9)
                inputField_SetNickName.text = inputField_SetNickName.text.Substring(0, 9);

            foreach(char c in inputField_SetNickName.text.ToCharArray())
            {
                // One disallowed character rejects the whole name rather than being removed. The
                // check below then blocks the request, and the dialog stays open.
                if(!CheckEnglishNumber(c.ToString()))
                {
                    inputField_SetNickName.text = string.Empty;
                    break;
                }
            }
        }

        if (inputField_SetNickName.text.Length > 0)
        {
            Protocol_RegistNickName.Request(Protocol_RegistNickName_Complete, inputField_SetNickName.text);
        }
    }

    public void Protocol_RegistNickName_Complete(DefineType.ResponseCode rCode, string rDataStr)
    {
        if (rCode == DefineType.ResponseCode.Success)
        {
            try
            {
                RES_RegistNickName JD = JsonFx.Json.JsonReader.Deserialize<RES_RegistNickName>(rDataStr);

                // The name is read from the field, so the field must still hold the submitted text
                // when the reply arrives. It is cleared right after.
                Singleton<InstantDeviceID>.Instance.SetNickName(inputField_SetNickName.text);

                inputField_SetNickName.text = string.Empty;

                this.gameObject.SetActive(false);

                PlayerPrefs.SetInt("IsButton_NickName", 1);
            }
            catch (System.Exception ex)
            {
                Debug.Log("Exception = " + ex.ToString());
            }
        }
        else if (rCode == DefineType.ResponseCode.Fail)
        {

        }
    }

    /// <summary>
    /// IsMatch finds a match anywhere in the string, but each call gets one character, so the
    /// result is true exactly for A–Z, a–z and 0–9. Characters outside these ASCII ranges, such as
    /// "é", return false.
    /// </summary>
    public bool CheckEnglishNumber(string letter)
    {
        bool result = true;
        Regex alpha = new Regex(@"[a-zA-Z]");
        bool isAlpha = alpha.IsMatch(letter);

        Regex numericRegex = new Regex(@"[0-9]");
        bool isNumeric = numericRegex.IsMatch(letter);

        if (!isAlpha && !isNumeric)
        {
            result = false;
        }

        return result;
    }
}
