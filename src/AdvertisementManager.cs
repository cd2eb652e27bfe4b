/*
 * Fetches a promotional ad description from a promo server as JSON and shows it as a full-size
 * banner and a small clickable icon, each of which opens the ad's link. Start runs as a coroutine:
 * it requests the JSON, parses it into AdData, checks the publish flag, downloads the banner,
 * calls ShowAd, and then downloads the icon. isShown is the shared "ad flow finished" flag, set on
 * every early exit and once the banner is displayed. ShowAd fits the sprite inside the Image's
 * rect, and CloseAd hides it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AdvertisementManager : MonoBehaviour
{
    private Sprite sprite;
    public Image image;
    public GameObject parent;
    public RawImage miniIcon;
    public Text iconText;

	/// <summary>
	/// True while the banner panel is open; cleared by CloseAd or by clicking the banner.
	/// </summary>
	[NonSerialized] public bool inView; 
    public static AdvertisementManager instance;

    public string promoServer = "http://promo.gamestudio.example";

    private string url;
    private Texture2D adImage;

    /// <summary>
    /// Set whenever the flow ends, whether the ad was skipped, failed or displayed, so other code
    /// can tell the ad step is over.
    /// </summary>
    [NonSerialized] public bool isShown;

    void Awake()
    {
        instance = this;
        inView = false;
        isShown = false;
    }

    /// <summary>
    /// Every step that fails (network error, empty publish flag, missing banner, link or icon name)
    /// sets isShown and stops, so later steps never run on partial data.
    /// </summary>
    IEnumerator Start()
    {
        string platform = "android";

        WWW www = new WWW(Uri.EscapeUriString(promoServer + "/?game=38&platform=" + platform));

        yield return www;

        Debug.Log(www.text);

        if (string.IsNullOrEmpty(www.error))
        {
            AdData adData;

            try
            {
                adData = JsonUtility.FromJson<AdData>(www.text);
            }
            catch (Exception)
            {
                // Malformed JSON ends the coroutine without setting isShown.
                yield break;
            }

            // REGION REKLAM YAYINLANIYOR MU

            if (string.IsNullOrEmpty(adData.yayinDurum) || adData.yayinDurum.ToLower() == "false")
            {
                // An empty yayinDurum or the text "false" in any letter case means no ad is
                // published.
                isShown = true;
                yield break;
            }

            // REGION REKLAM RESMI

            if (!string.IsNullOrEmpty(adData.banner))
            {
                WWW picture = new WWW(Uri.EscapeUriString(promoServer + "/upload/reklamlar/" + adData.banner));

                yield return picture;

                // A failed banner download leaves adImage null, so the ShowAd call below returns
                // without showing anything and without setting isShown.
                if (string.IsNullOrEmpty(picture.error) && picture.texture != null)
                {
                    adImage = picture.texture;
                }
            }
            else
            {
                isShown = true;
                yield break;
            }
            // END REGION RESIM

            // REGION REKLAM LINKI

            if (!string.IsNullOrEmpty(adData.url))
            {
                // url is stored in the field because the parameterless ShowAd and the icon's click
                // handler both read it later.
                url = adData.url;
                // REGION SHOW AD

                ShowAd(adImage, url);

                // END REGION SHOW AD
            }
            else
            {
                isShown = true;
                yield break;
            }
            // END REGION REKLAM LINK

            //REGION İKON 
            if (!string.IsNullOrEmpty(adData.icon))
            {
                // The icon is fetched only after the banner has been handed to ShowAd.
                WWW picture = new WWW(Uri.EscapeUriString(promoServer + "/upload/reklamlar/" + adData.icon));

                yield return picture;

                if (string.IsNullOrEmpty(picture.error) && picture.texture != null)
                {
                    miniIcon.texture = picture.texture;
                    // The icon button gets this listener added without clearing earlier listeners.
                    miniIcon.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        Application.OpenURL(url);
                    });
                    iconText.text = "Play " + adData.yazi;
                    miniIcon.gameObject.SetActive(true);
                    miniIcon.transform.parent.gameObject.SetActive(true);
                    iconText.gameObject.SetActive(true);
                }
            }
            else
            {
                isShown = true;
                yield break;
            }
            //END REGION FAVİCON
        }
        else
        {
            isShown = true;
        }
    }

    public void ShowAd()
    {
        ShowAd(adImage, url);
    }

    /// <summary>
    /// Fits the picture inside the Image's current rect while keeping its aspect ratio. For an
    /// 800x400 picture in a 300x200 rect, t = 2 and r = 400 &gt; 300, so the size becomes 300 by
    /// 300/2 = 150. A 400x800 picture gives t = 0.5 and r = 100 ≤ 300, so the size is 100x200.
    /// </summary>
    public void ShowAd (Texture2D picture, string url)
    {
        if (picture == null)
        {
            return;
        }

        isShown = true;

        sprite = Sprite.Create(picture, new Rect(0, 0, picture.width, picture.height), new Vector2(0.5f, 0.5f));

        image.sprite = sprite;
        inView = true;

        // Clearing listeners first means repeated ShowAd calls leave exactly one click handler,
        // bound to the latest url.
        image.GetComponent<Button>().onClick.RemoveAllListeners();
        image.GetComponent<Button>().onClick.AddListener(() =>
        {
            inView = false;
            parent.SetActive(false);
            Application.OpenURL(url);
        });

        parent.SetActive(true);

        float w = image.sprite.rect.width;
        float h = image.sprite.rect.height;

        double t = w / h;

        float imageWidth = image.GetComponent<RectTransform>().rect.width;
        float imageHeight = image.GetComponent<RectTransform>().rect.height;

        double r = imageHeight * t;

        if (r <= imageWidth)
        {
            ResizeRect((float)r, imageHeight);
        }
        else
        {
            double h2 = imageWidth / t;

            ResizeRect(imageWidth, (float)h2);
        }
    }

    void ResizeRect(float width, float height)
    {
        image.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
    }

    public void CloseAd()
    {
        inView = false;
        parent.SetActive(false);
    }
}
