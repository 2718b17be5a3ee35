/*
 * Prepares a screenshot overlay. It activates the overlay, fills in the creator line from the
 * nickname and the second top label with the current score, then refreshes every listed text mesh
 * so the new text is drawn.
 */
using UnityEngine;

public class ScreenShot : MonoBehaviour
{
    public LocalizationItem Label_Top_1;
    public LocalizationItem Label_Top_2;
    public LocalizationItem Label_Bottom_1;

    public EasyFontTextMesh AppName;
    public EasyFontTextMesh CreateBy;
    public EasyFontTextMesh[] Texts;

    public void CaptureScreenshot()
    {
        gameObject.SetActive(true);

        CreateBy.Text = "Created by " + InstantDeviceID.Instance.GetNickName();
        Label_Top_2.SetText(GameScoreManager.Instance.currentScore);

        RefreshText();
    }

    public void RefreshText()
    {
        foreach (EasyFontTextMesh efm in Texts)
        {
            efm.RefreshMesh(true);
        }
    }
}
