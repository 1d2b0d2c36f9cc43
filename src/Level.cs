/*
 * One entry in the level selection list. Init locks or unlocks it against the player's level and
 * shows the unlock requirements. Choose records its place among its siblings and asks LevelSelect
 * to select it. MoveToPos tweens it to the selection spot, and SetLastSibling puts it back in the
 * list. The prize and target getters pass through to the targets component.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour
{
	[HideInInspector]
	public LevelSelect ls;

	private Vector2 tempPos;

	private int tempSiblingIndex;

	public Text LevelNameText;

	public LevelTargetResults targets;

	public bool Time;

	public bool Duel;

	public bool Drag;

	public bool Drift;

	public bool Gymkhana;

	public bool Circle;

	public bool Chase;

	public bool Bet;

	public GameObject MinimumLevel;

	public GameObject PriceToUnlock;

	[Range(50f, 1500f)]
	public int price;

	[Range(0f, 50f)]
	public int MinLevel;

	[HideInInspector]
	public EasyTween tween;

	public bool isAwalible;

	public void MoveToPos()
	{
		tween.SetAnimationPosition(tween.rectTransform.anchoredPosition, ls.LevelPosition.anchoredPosition, tween.animationParts.PositionPropetiesAnim.TweenCurveEnterPos, tween.animationParts.PositionPropetiesAnim.TweenCurveExitPos);
		tween.OpenCloseObjectAnimation();
	}

	/// <summary>
	/// Call after Choose: tempSiblingIndex is set there. Passing false to SetParent keeps the local
	/// layout values instead of the world position.
	/// </summary>
	public void SetLastSibling()
	{
		transform.SetParent(ls.LevelsContent.transform, false);
		transform.SetSiblingIndex(tempSiblingIndex);
	}

	public int GetMoneyPrize(GameSessionSettings.GameModes mode)
	{
		return targets.GetMoneyPrize(mode);
	}

	public int GetXPPrize(GameSessionSettings.GameModes mode)
	{
		return targets.GetXPPrize(mode);
	}

	public float GetTargetResult(GameSessionSettings.GameModes mode)
	{
		return targets.GetTargetResult(mode);
	}

	public void Choose()
	{
		tempPos = tween.rectTransform.offsetMin;
		tempSiblingIndex = transform.GetSiblingIndex();
		ls.SelectLevel(tempSiblingIndex);
	}

	/// <summary>
	/// Locked only when PlayerLevel is below MinLevel: with MinLevel 5, level 3 shows the "5" and
	/// price badges, while level 5 unlocks it.
	/// </summary>
	public void Init(int PlayerLevel)
	{
		if (PlayerLevel < MinLevel)
		{
			MinimumLevel.SetActive(true);
			PriceToUnlock.SetActive(true);
			MinimumLevel.GetComponentInChildren<Text>().text = MinLevel.ToString();
			PriceToUnlock.GetComponentInChildren<Text>().text = price.ToString();
			isAwalible = false;
		}
		else
		{
			MinimumLevel.SetActive(false);
			PriceToUnlock.SetActive(false);
			isAwalible = true;
		}
	}
}
