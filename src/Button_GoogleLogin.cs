using UnityEngine;

public class Button_GoogleLogin : MonoBehaviour
{
    public GameObject LoginOn;
    public GameObject LoginOff;

    void OnEnable()
    {
        CheckButton();
    }

    /// <summary>
    /// Shows the button as signed in or not.
    /// </summary>
    public void CheckButton()
    {
        bool isLogin = Singleton<FirebaseGoogleLoginManager>.Instance.IsLogin();
        LoginOn.SetActive(isLogin);
        LoginOff.SetActive(!isLogin);
    }
}
