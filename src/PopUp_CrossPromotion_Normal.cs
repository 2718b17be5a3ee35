/*
 * Full cross-promotion popup. CrosspromotionManager.Show fills its public fields with a random
 * item and then calls Show. Show sets the texts and loads the large image through
 * ImagebufferManager and SetImage. Both buttons close the popup through the manager's reference,
 * and the download button first opens the store URL.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using UniRx;

public class PopUp_CrossPromotion_Normal : MonoBehaviour
{ 

    public string title;
    public string detail;
    public string imageURL_L;
    public string imageURL_S;
    public string videoURL;
    public string storeURL;
    public Image crossPromotionImage;
    public Text textTitle;
    public Text textDetail;

    public PopUp_CrossPromotion_Normal() { }

    public void Show()
    {
        gameObject.SetActive(true);
        textTitle.text = title;

        textDetail.text = detail;
        // No image request is made for an empty URL, and the sprite left from an earlier showing
        // stays in place.
        string url = imageURL_L;
        if(!url.Equals(string.Empty))
        {
            Uri uri = new Uri(url);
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
                // Unlike Button_CrossPromotion, this popup does not hide the image while it loads,
                // so the picture changes when the file arrives.
                crossPromotionImage.sprite = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 100);

            }
        );
    }

    public void Click_Cancel()
    {
        Singleton<CrosspromotionManager>.Instance.PopUp_CrossPromotion_Normal.gameObject.SetActive(false);
    }

    public void Click_Download()
    {
        Application.OpenURL(storeURL);
        Singleton<CrosspromotionManager>.Instance.PopUp_CrossPromotion_Normal.gameObject.SetActive(false);
    }
}
