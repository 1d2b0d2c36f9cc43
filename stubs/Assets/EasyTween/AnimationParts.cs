// Stand-in for EasyTween's animation settings (UITween.AnimationParts and its position,
// rotation and scale parts): the state and poses EasyTween keeps, the curves callers hand it.
using System;
using UnityEngine;

namespace UITween
{
    [Serializable]
    public class AnimationParts
    {
        public enum State
        {
            OPEN,
            CLOSE
        }

        public State ObjectState = State.CLOSE;

        public PositionPropetiesAnim PositionPropetiesAnim = new PositionPropetiesAnim();

        public RotationPropetiesAnim RotationPropetiesAnim = new RotationPropetiesAnim();

        public ScalePropetiesAnim ScalePropetiesAnim = new ScalePropetiesAnim();
    }

    [Serializable]
    public class PositionPropetiesAnim
    {
        public bool PositionEnabled;
        public Vector2 StartPos;
        public Vector2 EndPos;
        public AnimationCurve TweenCurveEnterPos = new AnimationCurve();
        public AnimationCurve TweenCurveExitPos = new AnimationCurve();
    }

    [Serializable]
    public class RotationPropetiesAnim
    {
        public bool RotationEnabled;
        public Vector3 StartRot;
        public Vector3 EndRot;
    }

    [Serializable]
    public class ScalePropetiesAnim
    {
        public bool ScaleEnabled;
        public Vector3 StartScale = Vector3.one;
        public Vector3 EndScale = Vector3.one;
    }
}
