/*
 * Zooms the camera onto the ball while slowing game time to a stop, plays the win animation, then
 * zooms back out and restores time. StartZoom begins the zoom-in. When the zoom-in ends, Update
 * freezes time and starts TurnBack, which waits out the animation in real time, plays it in
 * reverse and calls StartZoomOut. All timing uses unscaled time because Time.timeScale falls to 0
 * during the sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZoomCameraToArmadillo : MonoBehaviour
{
    private BallController ballController;
    private bool isZoomStarted;
    private bool isZoomOutStarted;
    private Vector3 startingPos;
    private float startCameraSize;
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
            // animTime is 0.5, so animTimer climbs 2 per real second and the zoom-in ends after
            // 0.5 s.
            animTimer += Time.unscaledDeltaTime / animTime;

            ZoomCamera();

            if (animTimer >= 1)
            {
                animTimer = 0;
                isZoomStarted = false;
                gameObject.transform.position = new Vector3(ballController.transform.position.x,
                    ballController.transform.position.y, startingPos.z);
                Camera.main.orthographicSize = 2f;
                Time.timeScale = 0;
                ballController.transform.localEulerAngles = Vector3.zero;
                GameManager.Instance.inGameAnims.armGameWonAnim.gameObject.SetActive(true);
                ballController.ballRenderer.enabled = false;
                StartCoroutine(TurnBack());
            }
        }
        if (isZoomOutStarted)
        {
            animTimer += Time.unscaledDeltaTime / animTime;

            ZoomOutCamera();

            // The zoom-out ends at animTimer 1.5, not 1. Lerp clamps its factor at 1, so the
            // camera rests at the zoomed-out values for the last 0.25 s before time scale and the
            // renderer are restored.
            if (animTimer >= animTime + 1)
            {
                animTimer = 0;
                isZoomOutStarted = false;
                gameObject.transform.position = new Vector3(0, 0, -10);
                Camera.main.orthographicSize = 5f;
                Time.timeScale = 1;
                GameManager.Instance.inGameAnims.armGameWonAnim.gameObject.SetActive(false);
                ballController.ballRenderer.enabled = true;
                Camera.main.orthographicSize = 5;
                transform.position = new Vector3(0, 0, -10);
                // isSlow is set in StartZoomOut, stays true for the whole zoom-out and is cleared
                // only here.
                ballController.isSlow = false;
            }
        }
    }

    public void StartZoom()
    {
        ballController = GameManager.Instance.ballController;

        isZoomStarted = true;
        startingPos = gameObject.transform.position;
        startCameraSize = Camera.main.orthographicSize;
    }

    /// <summary>
    /// Uses ballController, so it must follow StartZoom. startingPos and startCameraSize are
    /// recaptured from where the zoom-in left them.
    /// </summary>
    public void StartZoomOut()
    {
        ballController.isSlow = true;
        isZoomOutStarted = true;
        startingPos = gameObject.transform.position;
        startCameraSize = Camera.main.orthographicSize;
    }

    void ZoomCamera()
    {
        gameObject.transform.position = Vector3.Lerp(startingPos,
            new Vector3(ballController.transform.position.x, ballController.transform.position.y, startingPos.z), animTimer);
        Camera.main.orthographicSize = Mathf.Lerp(startCameraSize, 2f, animTimer);
        // Game time slows in step with the zoom: at animTimer 0.5 the time scale is 0.5.
        Time.timeScale = Mathf.Lerp(1, 0, animTimer);
    }

    void ZoomOutCamera()
    {
        gameObject.transform.position = Vector3.Lerp(startingPos, new Vector3(0, 0, -10), animTimer);
        Camera.main.orthographicSize = Mathf.Lerp(startCameraSize, 5, animTimer);
    }
    IEnumerator TurnBack()
    {
        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(WaitForRealSeconds(GameManager.Instance.inGameAnims.armGameWonAnim.GetCurrentAnimatorStateInfo(0).length));
        yield return StartCoroutine(WaitForRealSeconds(0.5f));
        ReverseAnimation();
        StartZoomOut();
    }

    /// <summary>
    /// Waits on Time.realtimeSinceStartup because WaitForSeconds would never finish while
    /// Time.timeScale is 0.
    /// </summary>
    IEnumerator WaitForRealSeconds(float delay)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + delay)
        {
            yield return null;
        }
    }

    void ReverseAnimation()
    {
        GameManager.Instance.inGameAnims.armGameWonAnim.Play("ArmReverse");
    }
}
