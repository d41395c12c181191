using UnityEngine;

/// <summary>
/// The ball of the level: its renderer, and whether it is slowed.
/// </summary>
public class BallController : MonoBehaviour
{
    public Renderer ballRenderer;
    public bool isSlow;

    private void Awake()
    {
        GameManager.Instance.ballController = this;
    }
}
