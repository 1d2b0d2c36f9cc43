/*
 * Runs garage screen startup and the sharing, reward and effects-check flows. Start refreshes
 * video ads, decides from launch counts and a stored timestamp whether to show the special offer,
 * then initialises settings and music. Each share button starts a coroutine that captures the
 * screen without the UI canvas, hands it to the chosen service, logs it and may pay a share
 * reward. Timestamps go through ReadTimestamp and WriteTimestamp in ObscuredPrefs as DateTime
 * binary values.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DoozyUI;
using UnityEngine.Events;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class ManagerGarageUI : MonoBehaviour
{
    public LevelSelect levelSelect;
    public Settings settings;
    public TunningProgress Tunning;
    public CarInfo carInfo;
    public EasyTween LowMoney, LowXP;
    public GameObject SpecialOfferButton;
    public GameObject ComingScreen;
    public GameObject ShareLOGO;

    public UnityEvent ToGarageWithoutSocial;

    bool WasShared;
    social share;

    public EasyTween TunningTooltip;

    /// <summary>
    /// Hides this canvas and shows the logo, then waits for the frame to end so ReadPixels captures
    /// the finished frame with the logo and without the UI; the canvas is restored right after the
    /// capture.
    /// </summary>
    IEnumerator SS(social share)
    {
        GetComponent<Canvas>().enabled = false;
        ShareLOGO.SetActive(true);
        yield return new WaitForEndOfFrame();

        Texture2D tempTexture = new Texture2D(Screen.width, Screen.height);
        tempTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tempTexture.Apply();
        GetComponent<Canvas>().enabled = true;
        ShareLOGO.SetActive(false);
        var textToShare = "#SkidRally http://studio.example/needforskid";

        var sm = SocialManager.Access;
        System.Collections.Generic.Dictionary<string, object> tempDictionary = new System.Collections.Generic.Dictionary<string, object>();
        switch (share)
        {
            case social.fb:
                UM_ShareUtility.FacebookShare(textToShare, tempTexture);
                tempDictionary = new System.Collections.Generic.Dictionary<string, object>()
                {
                    {"Service" , "Facebook" }
                };
                break;
            case social.insta:
                UM_ShareUtility.InstagramShare(textToShare, tempTexture);
                tempDictionary = new System.Collections.Generic.Dictionary<string, object>()
                {
                    {"Service" , "Instagram" }
                };
                break;
            case social.twitter:
                UM_ShareUtility.TwitterShare(textToShare, tempTexture);
                tempDictionary = new System.Collections.Generic.Dictionary<string, object>()
                {
                    {"Service" , "Twitter" }
                };
                break;
            case social.universal:
                // Universal and VK both use the generic media share and differ only in the logged
                // service name.
                UM_ShareUtility.ShareMedia(string.Empty, textToShare, tempTexture);
                tempDictionary = new System.Collections.Generic.Dictionary<string, object>()
                {
                    {"Service" , "Universal" }
                };
                break;
            case social.vk:
                UM_ShareUtility.ShareMedia(string.Empty, textToShare, tempTexture);
                tempDictionary = new System.Collections.Generic.Dictionary<string, object>()
                {
                    {"Service" , "VK" }
                };
                break;
            case social.whatsapp:
                UM_ShareUtility.WhatsappShare(textToShare, tempTexture);
                tempDictionary = new System.Collections.Generic.Dictionary<string, object>()
                {
                    {"Service" , "Whatsapp" }
                };
                break;
        }
        // Every case logs, then GetMoneyForShare decides whether to pay; the capture texture is
        // destroyed last.
        sm.LogEvent("Shared from garage", 0, tempDictionary);
        GetMoneyForShare();
        Destroy(tempTexture);
    }

    public void MakeScreenShot(Action action)
    {
    }

    public void ShareToSnapchat()
    {
        // Opens the Android share intent for the Snapchat package with no screenshot, log or
        // reward.
        AndroidSocialGate.StartShareIntent(string.Empty, string.Empty, "com.snapchat");
    }

    /// <summary>
    /// Pays 500 at most once per instance, and only if the last paid share was more than 5 minutes
    /// ago. With no stored time, the default is long ago, so the first share pays.
    /// </summary>
    public void GetMoneyForShare()
    {
        // A paid share within the last 5 minutes counts as already shared, so the reward is
        // skipped even on a fresh instance.
        if (((UnbiasedTime.Instance.Now()) - ReadTimestamp("lastShare", DateTime.MinValue)).TotalMinutes < 5)
        {
            WasShared = true;
        }

        if (!WasShared)
        {
            WasShared = true;
            WriteTimestamp("lastShare", UnbiasedTime.Instance.Now());
            GameManager.Access.Player.AddMoney(500);
        }
    }

    #region Social
    public void WhatsAppShare()
    {
        StartCoroutine(SS(social.whatsapp));
    }

    public void UniversalShare()
    {
        StartCoroutine(SS(social.universal));
    }

    public void TwitterShare()
    {
        StartCoroutine(SS(social.twitter));
    }

    public void InstaShare()
    {
        StartCoroutine(SS(social.insta));
    }

    public void FBShare()
    {
        StartCoroutine(SS(social.fb));
    }

    public void VKShare()
    {
        StartCoroutine(SS(social.vk));
    }
    void OnEnable()
    {
        SocialManager.AllInfoLoaded += AllInfoLoaded;
    }

    void OnDisable()
    {
        SocialManager.AllInfoLoaded -= AllInfoLoaded;
    }
    void AllInfoLoaded()
    {
    }
    

    public void AuthFB()
    {
        
    }
    

    public void AuthVK()
    {
       
    }

    enum social
    {
        twitter,whatsapp,insta,fb,vk,universal
    }
    #endregion

    public void CheckEffectsIsWorking(float timeToStart = 0)
    {
        StartCoroutine(Checking(timeToStart));
    }

    /// <summary>
    /// Waits in real seconds, unaffected by timeScale, then to the end of the frame, grabs the
    /// screen and disables the effect toggles if the capture looks broken.
    /// </summary>
    public IEnumerator Checking(float time)
    {
        yield return new WaitForSecondsRealtime(time);

        yield return new WaitForEndOfFrame();

        var r = new Rect(0,0,Screen.width,Screen.height);

        Texture2D tempTexture = new Texture2D(Screen.width, Screen.height);
        // No Apply is needed here, because GetPixel reads the CPU copy that ReadPixels filled.
        tempTexture.ReadPixels(r, 0, 0);

        bool IsEffectsOk = isEffectsWorking(tempTexture);
        Destroy(tempTexture);
        if (!IsEffectsOk)
        {
            settings.DisableEffectTogglers();
        }
        print("Effects checked");
    }

    /// <summary>
    /// Counts pixels whose red, green and blue are all about 0 and returns false as soon as the
    /// count passes 256, so scanning stops early; a 1920×1080 capture fails with 257 black pixels
    /// among its roughly two million.
    /// </summary>
    bool isEffectsWorking(Texture2D tex)
    {
        int n = 0;
        for (int x = 0; x < tex.width; x++)
        {
            for (int y = 0; y < tex.height; y++)
            {
                var c = tex.GetPixel(x, y);
                if (Mathf.Approximately(c.r, 0f) && Mathf.Approximately(c.g, 0f) && Mathf.Approximately(c.b, 0f))
                {
                    n++;
                    if (n > 256)
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The offer is checked before FirstLaunch is cleared, since the first condition reads it; the
    /// training mode is reset to Basic on each garage start.
    /// </summary>
    void Start()
    {
        GameManager.Access.CheckVideoAds();
        ToGarageWithoutSocial.Invoke();

        // With no stored timestamp the default is now, so spentTime is about 0. The first branch
        // needs not FirstLaunch, totalLaunches 1 and that near-zero gap, i.e. no offer recorded
        // yet. The second needs totalLaunches divisible by 5 and a stamp older than 23 hours, e.g.
        // launch 10 with the last offer 30 hours ago; writing the stamp stops the first branch
        // from repeating.
        var spentTime = UnbiasedTime.Instance.Now() - ReadTimestamp("special offer", UnbiasedTime.Instance.Now()) ;
        if ((!GameManager.Access.FirstLaunch && GameManager.Access.Player.totalLaunches == 1 && spentTime.TotalSeconds < 1) ||
            (GameManager.Access.Player.totalLaunches % 5 == 0 && spentTime.TotalHours > 23))
        {
            SpecialOfferButton.SetActive(true);
            WriteTimestamp("special offer", UnbiasedTime.Instance.Now());
        }
      
        if (GameManager.Access.FirstLaunch)
        {
            GameManager.Access.FirstLaunch = false;
        }
        settings.Init();
        settings.CheckEffects();
        AudioManager.Access.PlayGarageTrack();

        GameManager.Access.settings.TrainingMode = GameSessionSettings.TrainingModes.Basic;
    }

    /// <summary>
    /// A missing key reads as "0" and returns def, so callers choose what an absent timestamp
    /// means: long ago for share rewards, now for the offer.
    /// </summary>
    DateTime ReadTimestamp(string key, DateTime def)
    {
        var recordedBinary = ObscuredPrefs.GetString(key, "0");
        var longBinary = Convert.ToInt64(recordedBinary);
        if (longBinary == 0)
        {
            return def;
        }else
        return DateTime.FromBinary(longBinary);
    }

    void WriteTimestamp(string key, DateTime time)
    {
        // Stored as the ToBinary value in decimal text, which ReadTimestamp parses back with
        // DateTime.FromBinary.
        var convertedTime = time.ToBinary().ToString();
        ObscuredPrefs.SetString(key, convertedTime);
    }
}
