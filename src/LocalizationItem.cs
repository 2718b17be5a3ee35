using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the text for key, from the data file Resources/Localization.json, on this object's Text.
/// </summary>
[RequireComponent(typeof(Text))]
public class LocalizationItem : MonoBehaviour
{
    private static Dictionary<string, string> texts;

    public string key;

    public void SetText()
    {
        GetComponent<Text>().text = GetText();
    }

    /// <summary>
    /// {0} in the text stands for the number.
    /// </summary>
    public void SetText(int number)
    {
        GetComponent<Text>().text = string.Format(GetText(), number);
    }

    private string GetText()
    {
        if (texts == null)
        {
            texts = JsonReader.Deserialize<Dictionary<string, string>>(Resources.Load<TextAsset>("Localization").text);
        }

        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }
}
