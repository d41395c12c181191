using UnityEngine;

/// <summary>
/// The leaderboard's component on the won panel.
/// </summary>
public class UserChecker : MonoBehaviour
{
}
