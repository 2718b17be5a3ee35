/*
 * Writes the stored coin count into the attached Text whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Text_Gold : MonoBehaviour
{
    public void OnEnable()
    {
        GetComponent<Text>().text = Singleton<LocalDataManager>.Instance.GetCoin().ToString();
    }
}
