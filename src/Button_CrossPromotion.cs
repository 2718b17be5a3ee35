/*
 * Shows a small cross-promotion banner that opens a store page when tapped. Each enable picks a
 * random item from CrosspromotionManager's data and asks ImagebufferManager for the small image.
 * SetImage then turns the returned local file into a sprite. The image stays transparent, and taps
 * are ignored, until that load finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using UniRx;

public class Button_CrossPromotion : MonoBehaviour
{
    public Image crossPromotionImage;
    public string imageURL_S = string.Empty;
    public string storeURL = string.Empty;
    public bool isLoaded = false;

    protected Button_CrossPromotion() { }

    void OnEnable()
    {
        Show();
    }

    public void Show()
    {
        // The image is transparent until SetImage runs, so the previous sprite or an empty image
        // is not shown.
        crossPromotionImage.color = new Color(1f, 1f, 1f, 0f);
        isLoaded = false;

        // With no data, the previous values of imageURL_S and storeURL are used as they are.
        if (Singleton<CrosspromotionManager>.Instance.crossPromotionData != null &&
            Singleton<CrosspromotionManager>.Instance.crossPromotionData.CrosspromotionDataList != null &&
            Singleton<CrosspromotionManager>.Instance.crossPromotionData.CrosspromotionDataList.Count > 0)
        {
            MiniGame.PData_CrosspromotionItem crossPromotionItem =
                Singleton<CrosspromotionManager>.Instance.crossPromotionData.CrosspromotionDataList[UnityEngine.Random.Range(0, Singleton<CrosspromotionManager>.Instance.crossPromotionData.CrosspromotionDataList.Count)];
            imageURL_S = crossPromotionItem.CrossPromotion_ImageURL_S;
            storeURL = crossPromotionItem.CrossPromotion_StoreURL;
        }

        string url = imageURL_S;
        if (!url.Equals(string.Empty))
        {
            Uri uri = new Uri(url);
            // The file name is the last segment of the URL path; a path ending in /img/promo.png
            // gives promo.png. It is passed to ImagebufferManager together with the URL.
            string filename = Path.GetFileName(uri.LocalPath);
            Singleton<ImagebufferManager>.Instance.GetImage(SetImage, url, filename);
        }
    }
    public void SetImage(string localPath)
    {
        // 이미지 파일 압축 풀기
        ObservableWWW.GetWWW("file:///" + localPath)
            .Subscribe(www =>
            {
                Texture2D texture = www.texture;
                Rect rec = new Rect(0, 0, texture.width, texture.height);
                crossPromotionImage.sprite = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 100);
                crossPromotionImage.color = new Color(1f, 1f, 1f, 1f);
                isLoaded = true;

            }
        );
    }

    public void Click_Cancel()
    {
        gameObject.SetActive(false);
    }

    public void Click_Download()
    {
        // Taps before the image has loaded do nothing, so the store opens only for a visible
        // promotion.
        if (isLoaded)
        {
            Singleton<GameSoundManager>.Instance.PlayClick();
            Application.OpenURL(storeURL);
        }
    }

}
