/*
 * Runs a star-rating window. Enabling it greys all stars; choosing one fills the stars up to it,
 * records the rating, pays any pending reward once, then opens support mail or the store rating
 * page.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class RateWindow : MonoBehaviour
{
    public Image[] Stars;
    private bool GivePrize;

    public void SetStarNumber(int n)
    {
        // n is a zero-based index and must be below Stars.Length: n=2 fills three stars and saves
        // rating 3, which goes to mail, while n=3 saves 4, which goes to the store.
        for (int i = 0; i < n + 1; i++)
        {
            Stars[i].color = Color.yellow;
        }

        SocialManager.Access.LogEvent("Rated", n + 1);
        PlayerPrefs.SetInt("Rated", n + 1);
        if (GivePrize)
        {
            GameManager.Access.Player.AddMoney(300);
            GivePrize = false;
        }
		if(n < 3){
			UM_ShareUtility.SendMail("CTT support", " ", "contact@studio.example");
		} else {
			AndroidNativeUtility.RedirectToGooglePlayRatingPage( "https://play.google.com/store/apps/details?id=com.example.ctt");
		}
    }

    public void SetPrize()
    {
        GivePrize = true;
    }
    void OnEnable() {
        SocialManager.Access.LogEvent("Rate window opened");
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].color = new Color(0.75f, 0.75f, 0.75f,1f);
        }
    }
}
