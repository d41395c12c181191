using UnityEngine;

public enum AnimTypes { ArmUp, ArmDown, ArmTouch1, ArmTouch2 }

/// <summary>
/// The armadillo that plays an animation when it is swiped or touched (see TouchRecognizer).
/// </summary>
public class ArmadilloTouch : MonoBehaviour
{
    public Animator armadilloAnimator;
}
