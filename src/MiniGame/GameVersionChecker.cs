/*
 * Asks the server whether an update exists and picks which prompt to show. Start() hides the
 * container and both panels. CheckVersion() sends the request, and Protocol_VersionCheck_Complete
 * handles the reply. UpdateType 1 shows the dismissible panel when CheckDaily allows it for that
 * app version, and UpdateType 2 shows the panel whose button only opens the store. Every other
 * successful reply goes straight to NextStep(), while a Fail reply does nothing.
 */
using UnityEngine;

namespace MiniGame
{
    public class GameVersionChecker : Singleton<GameVersionChecker>
    {
        public GameObject VersionCheck;

        public GameObject Main_NewUpdateAvailable_Panel;
        public GameObject Main_NewUpdate_Panel;

        /// <summary>
        /// Code reaches the instance through Singleton&lt;GameVersionChecker&gt;.Instance, as the
        /// update panels do.
        /// </summary>
        protected GameVersionChecker()
        {
        }

        public void Start()
        {
            VersionCheck.SetActive(false);

            Main_NewUpdateAvailable_Panel.SetActive(false);
            Main_NewUpdate_Panel.SetActive(false);
        }

        public void CheckVersion()
        {
            Protocol_VersionCheck.Request(Protocol_VersionCheck_Complete);
        }

        public void Protocol_VersionCheck_Complete(DefineType.ResponseCode rCode, string rDataStr)
        {
            if (rCode == DefineType.ResponseCode.Success)
            {
                RES_VersionCheck JD = JsonFx.Json.JsonReader.Deserialize<RES_VersionCheck>(rDataStr);

                if (JD.IsUpdate == true)
                {
                    if (JD.UpdateType == 1)
                    {
                        // The key includes the app version, so each new version gets its own
                        // CheckDaily record. When CheckDaily returns false, the prompt is skipped.
                        if (Singleton<BalanceDataManager>.Instance.CheckDaily("VersionCheck" + JD.AppVersion.ToString()))
                        {
                            VersionCheck.SetActive(true);
                            Main_NewUpdateAvailable_Panel.SetActive(true);
                        }
                        else
                        {
                            NextStep();
                        }
                    }
                    else if (JD.UpdateType == 2)
                    {
                        // No NextStep() here: the flow stays on this panel.
                        VersionCheck.SetActive(true);
                        Main_NewUpdate_Panel.SetActive(true);
                    }
                    else
                    {
                        NextStep();
                    }
                }
                else
                {
                    NextStep();
                }
            }
            else if (rCode == DefineType.ResponseCode.Fail)
            {

            }
        }

        public void NextStep()
        {
        }
    }
}
