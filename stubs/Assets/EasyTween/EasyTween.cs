// Stand-in for EasyTween (UI tween package: EasyTween and its UITween.AnimationParts): a panel's
// open/closed state, toggled by OpenCloseObjectAnimation. Nothing is animated: opening shows the
// target (rectTransform) at its end pose at once. Closing hides the target, except for a tween that
// moves, turns or scales its target (a position, rotation or scale animation is on): that one goes
// back to its start pose and stays shown, as a sliding card, a spinning wheel or a pulsing button
// does. The state starts closed, as the package's default; a scene that starts with a panel open
// sets it (ChangeSetState or animationParts.ObjectState).
using UnityEngine;
using UITween;

public class EasyTween : MonoBehaviour
{
    [SerializeField]
    private RectTransform target;

    public AnimationParts animationParts = new AnimationParts();

    /// <summary>
    /// The object the tween shows, hides and moves; this object's own RectTransform when none is
    /// set.
    /// </summary>
    public RectTransform rectTransform
    {
        get
        {
            if (target == null)
            {
                target = transform as RectTransform;
            }
            return target;
        }
        set { target = value; }
    }

    /// <summary>
    /// Opens a closed tween, closes an open one.
    /// </summary>
    public void OpenCloseObjectAnimation()
    {
        if (animationParts.ObjectState == AnimationParts.State.OPEN)
        {
            Close();
        }
        else
        {
            Open();
        }
    }

    /// <summary>
    /// OpenCloseObjectAnimation after delay seconds of game time; it runs even while this object is
    /// inactive.
    /// </summary>
    public void PlayAnimationWithDelay(float delay)
    {
        Invoke("OpenCloseObjectAnimation", delay);
    }

    public bool IsObjectOpened()
    {
        return animationParts.ObjectState == AnimationParts.State.OPEN;
    }

    /// <summary>
    /// Sets the state without showing, hiding or moving anything.
    /// </summary>
    public void ChangeSetState(bool opened)
    {
        animationParts.ObjectState = opened ? AnimationParts.State.OPEN : AnimationParts.State.CLOSE;
    }

    /// <summary>
    /// Turns the position animation on: the target's anchored position is start when closed and
    /// end when open.
    /// </summary>
    public void SetAnimationPosition(Vector2 startAnchoredPos, Vector2 endAnchoredPos, AnimationCurve entryTween, AnimationCurve exitTween)
    {
        PositionPropetiesAnim position = animationParts.PositionPropetiesAnim;
        position.PositionEnabled = true;
        position.StartPos = startAnchoredPos;
        position.EndPos = endAnchoredPos;
        position.TweenCurveEnterPos = entryTween;
        position.TweenCurveExitPos = exitTween;
    }

    /// <summary>
    /// Turns the rotation animation on: the target's local Euler angles are start when closed and
    /// end when open.
    /// </summary>
    public void SetAnimationRotation(Vector3 startAngles, Vector3 endAngles, AnimationCurve entryTween, AnimationCurve exitTween)
    {
        RotationPropetiesAnim rotation = animationParts.RotationPropetiesAnim;
        rotation.RotationEnabled = true;
        rotation.StartRot = startAngles;
        rotation.EndRot = endAngles;
    }

    private void Open()
    {
        animationParts.ObjectState = AnimationParts.State.OPEN;
        RectTransform t = rectTransform;
        if (t == null)
        {
            return;
        }
        t.gameObject.SetActive(true);
        if (animationParts.PositionPropetiesAnim.PositionEnabled)
        {
            t.anchoredPosition = animationParts.PositionPropetiesAnim.EndPos;
        }
        if (animationParts.RotationPropetiesAnim.RotationEnabled)
        {
            t.localEulerAngles = animationParts.RotationPropetiesAnim.EndRot;
        }
        if (animationParts.ScalePropetiesAnim.ScaleEnabled)
        {
            t.localScale = animationParts.ScalePropetiesAnim.EndScale;
        }
    }

    private void Close()
    {
        animationParts.ObjectState = AnimationParts.State.CLOSE;
        RectTransform t = rectTransform;
        if (t == null)
        {
            return;
        }
        bool moves = false;
        if (animationParts.PositionPropetiesAnim.PositionEnabled)
        {
            t.anchoredPosition = animationParts.PositionPropetiesAnim.StartPos;
            moves = true;
        }
        if (animationParts.RotationPropetiesAnim.RotationEnabled)
        {
            t.localEulerAngles = animationParts.RotationPropetiesAnim.StartRot;
            moves = true;
        }
        if (animationParts.ScalePropetiesAnim.ScaleEnabled)
        {
            t.localScale = animationParts.ScalePropetiesAnim.StartScale;
            moves = true;
        }
        if (!moves)
        {
            t.gameObject.SetActive(false);
        }
    }
}
