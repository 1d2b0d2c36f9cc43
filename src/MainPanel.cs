/*
 * Keeps the garage header in step with the player profile. While enabled it subscribes to the
 * manager's level, XP, money and boost events, and each handler reads the cached profile gm, which
 * Start assigns before filling every display once. XP changes animate the slider toward the new
 * value, and store open and close requests are relayed through StoreState.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using System;

public class MainPanel : MonoBehaviour
{
    [Serializable]
    public class StoreEvent : UnityEngine.Events.UnityEvent<bool> { }

    public Animator BoostAnimator;
    public Image BoosterImage;
    public Sprite[] BoosterSprites;
    public Slider XPslider;
    public Text xpText, PlayerLevel;
    public Text moneyText;
    private int currentXp;
    private int toXP;

    public Toggle StoreToggler;
    bool isStoreOpened;

    public StoreEvent StoreState;

    GameManager.PlayerProfile gm;

    /// <summary>
    /// Opening raises StoreState only on a change, and isStoreOpened is set before the toggle is
    /// switched on, so a toggle callback that re-enters here finds it already open; closing always
    /// raises the event.
    /// </summary>
    public void changeStoreState(bool open)
    {
        if (open)
        {
            if (!isStoreOpened)
            {
                StoreState.Invoke(true);
                isStoreOpened = true;
                StoreToggler.isOn = true;
            }
        }
        else
        {
            StoreState.Invoke(false);
            isStoreOpened = false;
        }
    }

    private void OnEnable()
    {
        GameManager.OnLevelUp += showLevelUp;
        GameManager.onXPChanged += ShowProgress;
        GameManager.onMoneyChanged += changeMoneyCount;
        GameManager.XPBoostWasChanged += UpdateXPBoost;
    }

    private void OnDisable()
    {
        GameManager.OnLevelUp -= showLevelUp;
        GameManager.onXPChanged -= ShowProgress;
        GameManager.onMoneyChanged -= changeMoneyCount;
        GameManager.XPBoostWasChanged -= UpdateXPBoost;
    }

    void changeMoneyCount()
    {
        moneyText.text = gm.GetMoney().ToString();
    }

    /// <summary>
    /// Pressing B flips the boost animation by hand, independently of UpdateXPBoost.
    /// </summary>
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.B))
        {
            BoostAnimator.SetBool("Booster", !BoostAnimator.GetBool("Booster"));
        }
    }

    /// <summary>
    /// The multiplier is 2.5 with boost and ads, 2 with boost only, 1.5 with ads only and 1 with
    /// neither; 1.5, 2 and 2.5 pick sprites 0, 1 and 2 and show the boost animation, while 1 hides
    /// it.
    /// </summary>
    public void UpdateXPBoost()
    {
        float currentMod = 1.5f;
        if (gm.DoBoostActive())
        {
            if (gm.DoUseAds())
            {
                currentMod = 2.5f;
            }
            else
            {
                currentMod = 2f;
            }
        }
        else
        {
            if (gm.DoUseAds())
            {
                currentMod = 1.5f;
            }
            else
            {
                currentMod = 1f;
            }
        }
        if (currentMod != 1f)
        {
            if (currentMod == 1.5f)
            {
                BoosterImage.sprite = BoosterSprites[0];
            }
            else if (currentMod == 2f)
            {
                BoosterImage.sprite = BoosterSprites[1];
            }
            else if (currentMod == 2.5f)
            {
                BoosterImage.sprite = BoosterSprites[2];
            }
            BoostAnimator.SetBool("Booster", true);
        }
        else
        {
            BoostAnimator.SetBool("Booster", false);
        }
    }

    void showLevelUp()
    {
        PlayerLevel.text = gm.GetLevel().ToString();
    }

    public void UpdateXpInfo()
    {
        currentXp = gm.GetExperience();
        toXP = gm.GetExperienceToNextLevel();
        xpText.text = currentXp + "/" + toXP;
    }

    public void ShowProgress()
    {
        UpdateXpInfo();
        StartCoroutine(plusXP());
    }

    void Start()
    {
        gm = GameManager.Access.Player;

        UpdateXPBoost();
        ShowProgress();
        changeMoneyCount();
        PlayerLevel.text = gm.GetLevel().ToString();
    }

    /// <summary>
    /// Each frame the slider covers a deltaTime*3 share of the remaining gap, e.g. 5% at 60 fps,
    /// and stops once it is within 0.1 of the target; maxValue is set first so the new total fits.
    /// </summary>
    IEnumerator plusXP()
    {
        XPslider.maxValue = toXP;
        while (Mathf.Abs(XPslider.value - currentXp) > 0.1f)
        {
            XPslider.value = Mathf.Lerp(XPslider.value, currentXp, Time.deltaTime * 3);
            yield return null;
        }
        yield break;
    }

    public void PressMe()
    {
        GameManager.Access.Player.PlusExperience(100);
    }
}
