/*
 * Signs the player in through Unity's Social API and reports the result to the game server. Login
 * authenticates, marks the session as Google, sends a social-login request whose reply arrives in
 * Protocol_SocialLogin_Complete, and refreshes the Google login button. LogOut resets the session,
 * and IsLogin reads the session type back.
 */
using UnityEngine;
using JsonFx.Json;
using MiniGame;

public class FirebaseGoogleLoginManager : Singleton<FirebaseGoogleLoginManager>
{
    //==================================================================================

    protected FirebaseGoogleLoginManager() { }

    //==================================================================================

    void Start()
    {
    }

    public void LogOut()
    {
        Singleton<SessionManager>.Instance.Reset();
    }

    /// <summary>
    /// Always false in the Windows editor.
    /// </summary>
    public bool IsLogin()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return false;
        }

        if (Singleton<SessionManager>.Instance.GetSessionType().Equals("Google"))
        {
            return true;
        }

        return false;
    }


    public void Login()
    {
        Social.localUser.Authenticate(success =>
        {
            if (Singleton<StaticSet>.Instance.IsLog)
            {
                print("GooglePlayServiceManager / Login / " + success);
            }
            if (success)
            {
                // The session type is set before the request, so IsLogin already returns true
                // while the server reply is pending.
                Singleton<SessionManager>.Instance.SetSessionType("Google");
                Protocol_SocialLogin.Request(Protocol_SocialLogin_Complete);
                GameObject.Find("Button_GoogleLogin").GetComponent<Button_GoogleLogin>().CheckButton();
            }
        });
    }

    public void Protocol_SocialLogin_Complete(DefineType.ResponseCode rCode, string rDataStr)
    {
        if (rCode == DefineType.ResponseCode.Success)
        {
            RES_SocialLogin rDataObj = JsonReader.Deserialize<RES_SocialLogin>(rDataStr);
        }
        else if (rCode == DefineType.ResponseCode.AlreadyUser)
        {
            // An account that already exists is passed to LoginManager's first check instead of
            // being handled here.
            Singleton<MiniGame.LoginManager>.Instance.FirstCheck();
        }
        else if (rCode == DefineType.ResponseCode.Fail)
        {
        }
    }
}
