using UnityEngine;

/// <summary>
/// The armadillo's won and skate animations at the end of a level.
/// </summary>
public class InGameAnims : MonoBehaviour
{
    public Animator armGameWonAnim;
    public Animator armSkateAnim;

    private void Awake()
    {
        GameManager.Instance.inGameAnims = this;
    }
}
