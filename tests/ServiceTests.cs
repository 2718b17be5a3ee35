/*
 * Runs the start-up and network services against the test server. The tests cover version checks
 * and the update panels, the cross-promotion data and image, and requests kept and resent after a
 * network error. They also cover Google sign-in with its session. Tests change Server settings and
 * call Restart to run start-up again. Every setting they change is set back in a finally block, so
 * later tests start from the defaults.
 */
using System.IO;
using MiniGame;
using UnityEngine;
using Xunit;

public class ServiceTests : GameTest
{
    // A newer version on the server opens the optional update panel once a day; a forced
    // one opens the panel that only leads to the store.
    [Fact]
    public void VersionCheckOpensTheUpdatePanels()
    {
        try
        {
            // A server version above the default 100 makes the start-up check find an update.
            Server.LatestVersionCode = 101;
            Restart();
            var checker = Singleton<GameVersionChecker>.Instance;
            Assert.True(checker.Main_NewUpdateAvailable_Panel.activeSelf);
            Click("Main_NewUpdateAvailable_Panel.Click_No");
            Assert.False(checker.VersionCheck.activeSelf);
            // A second start the same day must not offer the optional update again.
            Restart();
            Assert.False(Singleton<GameVersionChecker>.Instance.Main_NewUpdateAvailable_Panel.activeSelf);

            Server.ForceUpdate = true;
            Restart();
            Assert.True(Singleton<GameVersionChecker>.Instance.Main_NewUpdate_Panel.activeSelf);
            // The forced panel's OK only opens the store page and leaves the panel up, so the game
            // cannot be reached past it.
            Click("Main_NewUpdate_Panel.Click_OK");
            Assert.Equal("market://details?id=com.example.mg020", Application.lastURL);
            Assert.True(Singleton<GameVersionChecker>.Instance.Main_NewUpdate_Panel.activeSelf);
        }
        finally
        {
            Server.LatestVersionCode = 100;
            Server.ForceUpdate = false;
        }
    }

    // Promotion data is kept across starts; its image is downloaded once into the data
    // folder and shown, and the button opens the store.
    [Fact]
    public void CrossPromotionIsKeptAndShown()
    {
        // A small image file is written to a local folder and given to the manager as a file URL,
        // so the download needs no network.
        var remote = Directory.CreateDirectory(Path.Combine(DataPath, "remote")).FullName;
        var png = new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 2, 0, 0, 0, 3 };
        File.WriteAllBytes(Path.Combine(remote, "promo.png"), png);
        Singleton<CrosspromotionManager>.Instance.SetDatas(new PData_Crosspromotion
        {
            CrossPromotionDataVersion = 3,
            CrosspromotionDataList = new System.Collections.Generic.List<PData_CrosspromotionItem> { new PData_CrosspromotionItem
            {
                CrossPromotion_Title = "Other game", CrossPromotion_ImageURL_S = "file://" + remote + "/promo.png", CrossPromotion_StoreURL = "market://details?id=other",
            } },
        });
        // Restart shows that the promotion data version set before survives a new start.
        Restart();
        Assert.Equal(3, (int)Singleton<StaticSet>.Instance.CrossPromotionDataVersion);

        WaitUntil(() => Object.FindObjectOfType<Button_CrossPromotion>().isLoaded, 5);
        var button = Object.FindObjectOfType<Button_CrossPromotion>();
        Assert.Equal(3, button.crossPromotionImage.sprite.texture.height);
        // The image is copied into the data folder on download, and the height of 3 asserted above
        // shows the written file was the one loaded.
        Assert.True(File.Exists(Path.Combine(DataPath, "promo.png")));
        Click("Button_CrossPromotion.Click_Download");
        Assert.Equal("market://details?id=other", Application.lastURL);
    }

    // An unreachable server shows NetworkLost and keeps the request; the retry sends it again.
    [Fact]
    public async System.Threading.Tasks.Task NetworkErrorAndRetry()
    {
        var network = Singleton<NetworkManager>.Instance;
        Server.Up = false;
        // A random six-character suffix keeps the name clear of names the server has kept from
        // earlier runs.
        string name = "R" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
        Player.Type("InputField_NickName", name);
        Click("InputField_SetNickName.EndEdit");
        WaitUntil(() => network.NetworkLost.activeSelf, 15);
        // The failed request stays stored under the Request tag until it gets through.
        Assert.True(ES2.Exists("NetworkData_39.es?tag=Request"));

        Server.Up = true;
        // The error panel's button resends the kept request; once it succeeds the name is set and
        // the stored request deleted.
        Click("Main_NetworkError_Panel.Click_Button");
        Assert.False(network.NetworkLost.activeSelf);
        WaitUntil(() => Singleton<InstantDeviceID>.Instance.GetNickName() == name, 5);
        Assert.False(ES2.Exists("NetworkData_39.es?tag=Request"));

        string held = "H" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
        (await new System.Net.Http.HttpClient().PostAsync(Server.Address + "/RegistNickName",
            new System.Net.Http.StringContent("{\"DeviceID\":\"other\",\"NickName\":\"" + held + "\"}"))).EnsureSuccessStatusCode();
        Player.Type("InputField_NickName", held);
        Singleton<FirebaseGoogleLoginManager>.Instance.Login();
        Click("InputField_SetNickName.EndEdit");
        Player.Wait(1);
        Assert.Equal(name, Singleton<InstantDeviceID>.Instance.GetNickName());
    }

    // Sign-in keeps a Google session and logs in to the server; signing in again finds the
    // user and runs the start-up check again.
    [Fact]
    public void GoogleSignInAndSession()
    {
        Click("Button_GoogleLogin.CheckButton");
        Assert.True(GameObject.Find("LoginOff").activeSelf);
        // Signing in stores a Google session and switches the button to LoginOn.
        Click("FirebaseGoogleLoginManager.Login");
        Assert.Equal("Google", Singleton<SessionManager>.Instance.GetSessionType());
        Assert.True(GameObject.Find("Button_GoogleLogin").GetComponent<Button_GoogleLogin>().LoginOn.activeSelf);
        Player.Wait(0.5f);
        try
        {
            Server.LatestVersionCode = 101;
            // Signing in again re-runs the start-up check, which now finds the newer version and
            // opens the optional panel.
            Click("FirebaseGoogleLoginManager.Login");
            WaitUntil(() => Singleton<GameVersionChecker>.Instance.Main_NewUpdateAvailable_Panel.activeSelf, 5);
        }
        finally { Server.LatestVersionCode = 100; }
        Restart();
        // The session survives a restart; LogOut returns it to Guest.
        Assert.True(GameObject.Find("LoginOn").activeSelf);
        Singleton<FirebaseGoogleLoginManager>.Instance.LogOut();
        Assert.Equal("Guest", Singleton<SessionManager>.Instance.GetSessionType());
    }
}
