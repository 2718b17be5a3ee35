/*
 * Keeps cross-promotion data in encrypted local storage and shows the promotion popup at most once
 * per lifetime of this object. Awake reads the cached version into StaticSet and deserializes the
 * cached data. SetDatas replaces both the data in memory and on disk. Show copies a random item's
 * fields into the popup before opening it. Button_CrossPromotion also reads from
 * crossPromotionData.
 */
using JsonFx.Json;

using CodeStage.AntiCheat.ObscuredTypes;

using MiniGame;

using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class CrosspromotionManager : Singleton<CrosspromotionManager>
{
    public GameObject Crosspromotion;
    public PopUp_CrossPromotion_Normal PopUp_CrossPromotion_Normal;
    public GameObject PopUp_CrossPromotion_Rewarded;

    public PData_Crosspromotion crossPromotionData;
    /// <summary>
    /// Set by the first Show that passes its checks, even if the item list turns out to be empty,
    /// so later calls show nothing.
    /// </summary>
    bool onlyOne = false;

    //==================================================================================

    protected CrosspromotionManager() { }

    //==================================================================================

    void Awake()
    {
        onlyOne = false;
        string version = GetData("Crosspromotion_Normal_Version");
        if (version != null)
        {
            // The stored version is text written by SetDatas from an integer, so it parses back to
            // the same number.
            Singleton<StaticSet>.Instance.CrossPromotionDataVersion = Convert.ToInt32(version);
        }
        string data = GetData("Crosspromotion_Normal_Data");
        if (data != null)
        {
            crossPromotionData = JsonReader.Deserialize<PData_Crosspromotion>(data);
        }
        else
        {
            // Null keeps Show and Button_CrossPromotion from using any data when nothing is
            // cached.
            crossPromotionData = null;
        }
    }

    public void Show()
    {
        // Nothing is shown without a connection reported by IRVManager, without data, or after the
        // first showing.
        if (Singleton<IRVManager>.Instance.IsConnected() && crossPromotionData != null &&
            !onlyOne)
        {
            onlyOne = true;
            if (crossPromotionData.CrosspromotionDataList != null &&
                crossPromotionData.CrosspromotionDataList.Count > 0)
            {
                PData_CrosspromotionItem crossPromotionItem =
                    crossPromotionData.CrosspromotionDataList[UnityEngine.Random.Range(0, crossPromotionData.CrosspromotionDataList.Count)];
                this.PopUp_CrossPromotion_Normal.title = crossPromotionItem.CrossPromotion_Title;
                this.PopUp_CrossPromotion_Normal.detail = crossPromotionItem.CrossPromotion_Detail;
                this.PopUp_CrossPromotion_Normal.imageURL_L = crossPromotionItem.CrossPromotion_ImageURL_L;
                this.PopUp_CrossPromotion_Normal.imageURL_S = crossPromotionItem.CrossPromotion_ImageURL_S;
                this.PopUp_CrossPromotion_Normal.videoURL = crossPromotionItem.CrossPromotion_VideoURL;
                this.PopUp_CrossPromotion_Normal.storeURL = crossPromotionItem.CrossPromotion_StoreURL;

                Crosspromotion.SetActive(true);
                this.PopUp_CrossPromotion_Normal.Show();
            }
        }
    }

    public void SetDatas(PData_Crosspromotion data)
    {
        if (data != null)
        {
            crossPromotionData = data;
            // Version and data are saved under separate tags so that Awake can read the version
            // without parsing the JSON.
            SetData("Crosspromotion_Normal_Version", data.CrossPromotionDataVersion.ToString());
            string json = JsonWriter.Serialize(data);
            SetData("Crosspromotion_Normal_Data", json);
        }
    }

    public string GetData(string key)
    {
        string rStr = null;
        // Keys take the form LocalData_<AppID>.es with tag DataCrosspromotion_<key>, for example
        // LocalData_39.es with tag DataCrosspromotion_Crosspromotion_Normal_Data. A missing tag
        // returns null.
        if (ES2.Exists("LocalData_" + (int)Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + "DataCrosspromotion_" + key))
        {
            rStr = ES2.Load<string>("LocalData_" + (int)Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + "DataCrosspromotion_" + key + "&encrypt=true");
        }
        return rStr;
    }

    private void SetData(string key, string data)
    {
        // Data is saved encrypted, and GetData reads it with the same encrypt parameter.
        ES2.Save(data, "LocalData_" + (int)Singleton<AppSwitch>.Instance.AppID + ".es?tag=" + "DataCrosspromotion_" + key + "&encrypt=true");
    }
}
