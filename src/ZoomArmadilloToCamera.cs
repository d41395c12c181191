/*
 * Moves this object toward the camera over 0.5 seconds of scaled game time, then swaps it for the
 * win animation. StartZoom records the start position and scale. Update advances animTimer by
 * Time.deltaTime / 0.5, and ZoomArmadillo lerps position to (0, 0, start z − 5) and scale to six
 * times the start. At animTimer ≥ 1 it shows armGameWonAnim, hides the ball renderer and snaps to
 * the end values.
 */
using UnityEngine;

public class ZoomArmadilloToCamera : MonoBehaviour
{
    private BallController ballController;
    private bool isZoomStarted;
    private Vector3 startingPos;
    private Vector3 startBallScale;
    private float animTimer;
    private float animTime = 0.5f;

    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        if (isZoomStarted)
        {
            animTimer += Time.deltaTime / animTime;

            ZoomArmadillo();

            if (animTimer >= 1)
            {
                isZoomStarted = false;

                GameManager.Instance.inGameAnims.armGameWonAnim.gameObject.SetActive(true);

                ballController.ballRenderer.enabled = false;
                gameObject.transform.position = new Vector3(0, 0, startingPos.z - 5);
                gameObject.transform.localScale = startBallScale * 6;
            }
        }
    }

    public void StartZoom()
    {
        ballController = GameManager.Instance.ballController;

        isZoomStarted = true;
        startingPos = gameObject.transform.position;
        startBallScale = gameObject.transform.localScale;
    }

    public void ZoomArmadillo()
    {
        gameObject.transform.position = Vector3.Lerp(startingPos, new Vector3(0, 0, startingPos.z - 5), animTimer);
        gameObject.transform.localScale = Vector3.Lerp(startBallScale, startBallScale * 6, animTimer);


    }
}
