/*
 * Runs a timed offer window. Awake rolls a money prize and a boost amount, fills the labels and,
 * after 1.6 seconds, starts a 15-second countdown drawn on TimeCircle; when it ends, the EasyTween
 * animation closes the window. Get buys the specialoffer product, or only connects the store
 * client when it is not connected. Plus grants the rolled rewards on success and closes through
 * the Close button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SmartLocalization;
using CodeStage.AntiCheat.ObscuredTypes;

public class SpecialOffer : MonoBehaviour
{

	public Image TimeCircle;
	bool active;
	ObscuredInt[] awaliblemoneyprizes = new ObscuredInt[] { 4000, 4500, 5000, 5500, 6000 };

	public Text Price;
	public Text MoneyCount, XPBoostCount;
	ObscuredInt M_count, XPB_count;
	public Button Close;
	private float timer = 15;

	void setActive ()
	{
		active = true;
	}

	void Awake ()
	{
		M_count = awaliblemoneyprizes [UnityEngine.Random.Range (0, awaliblemoneyprizes.Length)];
		// Integer Random.Range excludes its upper bound, so the boost is 2 to 5, and only 5 takes
		// the "hours" label.
		XPB_count = (ObscuredInt)UnityEngine.Random.Range (2, 6);

		MoneyCount.text = "+" + M_count;
		string time = string.Empty;
		if ((int)XPB_count == 5)
			time = LanguageManager.Instance.GetTextValue ("hours");
		else
			time = LanguageManager.Instance.GetTextValue ("2_3hours");
		XPBoostCount.text = "+" + XPB_count + " " + time;
		SocialManager.Access.LogEvent ("Special offer was showed");
		Invoke ("setActive", 1.6f);
	}


	public void OpenWindow ()
	{
		SocialManager.Access.LogEvent ("Player opened Special Offer");
	}

	public void Get ()
	{
		if (UM_InAppPurchaseManager.Client.IsConnected) {
			UM_InAppPurchaseManager.Client.Purchase ("specialoffer");
			// Removing before adding keeps a single Plus subscription however often Get is
			// pressed.
			UM_InAppPurchaseManager.Client.OnPurchaseFinished -= Plus;
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += Plus;
		} else {
			UM_InAppPurchaseManager.Client.Connect ();
		}
	}

	void Plus (UM_PurchaseResult r)
	{
		UM_InAppPurchaseManager.Client.OnPurchaseFinished -= Plus;
		if (r.isSuccess) {
			GameManager.Access.Player.AddMoney (M_count);
			GameManager.Access.Player.AddBoostTime (XPB_count);
			SocialManager.Access.LogEvent ("Special Offer Purchased");
			Close.onClick.Invoke ();
		}
	}

	void Update ()
	{
		if (active) {
			if (timer > 0) {
				// Fill drops from 1 to 0 as timer falls from 15.
				TimeCircle.fillAmount = timer / 15f;
				timer -= Time.deltaTime;
			} else {
				GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
				active = false;
			}
		}
	}
}
