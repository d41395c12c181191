using UnityEngine;

/// <summary>
/// On a device: the first touch's vertical movement in the last frame, in world units and inverted
/// so that the map follows the finger.
/// </summary>
public class TouchCamera : MonoBehaviour
{
    public float touchAxisY;

    private void Update()
    {
        if (Input.touchCount > 0)
        {
            touchAxisY = -Input.GetTouch(0).deltaPosition.y / Screen.height * Camera.main.orthographicSize * 2;
        }
    }
}
