/*
 * Shows the current coin count in this object's own Text each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Text_Diamond : MonoBehaviour
{
    public Text rubyText;

    void Awake()
    {
        // Replaces any Text assigned in the Inspector with the one on this object.
        rubyText = GetComponent<Text>();
    }

    public void OnEnable()
    {
        rubyText.text = LocalDataManager.Instance.GetCoin().ToString();
    }
}
