/*
 * Turns each press and release of the primary mouse button into a swipe or tap and plays a
 * matching animation on the animator held by armTouch. Update records the start and end positions,
 * and on release ProcessTouchs compares the displacement with thresholds scaled to the screen. A
 * coroutine started in Start samples pointer movement every 0.05 s into touchDifference, and
 * Update reads it to decide whether to store the current position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TouchRecognizer : MonoBehaviour
{
    private enum SwipeSides { UP, DOWN, LEFT, RIGHT }
    public ArmadilloTouch armTouch;

    /// <summary>
    /// A horizontal swipe needs more than a third of the screen width, e.g. 360 px on a 1080-wide
    /// screen; a vertical swipe needs a quarter of the height.
    /// </summary>
    private float horizontalMoveRegognitionTreshold = Screen.width / 3f;
    private float verticalMoveRegognitionTreshold = Screen.height / 4f;
    private Vector3 touchStartingPos;
    private Vector3 touchEndingPos;
    private Vector3 currTouchPos;
    private Vector3 prevTouchPos;
    private Vector3 touchDifference;
    private List<Vector3> currentTouchs;
    private List<SwipeSides> currentVerticalTouchSwipeList;
    private List<SwipeSides> currentHorizontalTouchSwipeList;

    // Start is called before the first frame update
    void Start()
    {
        currentVerticalTouchSwipeList = new List<SwipeSides>();
        currentHorizontalTouchSwipeList = new List<SwipeSides>();
        currentTouchs = new List<Vector3>();
        StartCoroutine(CheckTouchDifference());
    }

    // Update is called once per frame
    void Update()
    {
        currTouchPos = Input.mousePosition;


        if (Input.GetMouseButtonDown(0))
        {
            currentVerticalTouchSwipeList.Clear();
            currentHorizontalTouchSwipeList.Clear();
            currentTouchs.Clear();
            // Resetting prevTouchPos here keeps the next touchDifference sample from spanning the
            // jump from the previous touch.
            prevTouchPos = currTouchPos;
            touchStartingPos = currTouchPos;
        }

        if (Input.GetMouseButton(0) && touchDifference.magnitude != 0)
        {
            currentTouchs.Add(currTouchPos);
        }

        if (Input.GetMouseButtonUp(0))
        {
            touchEndingPos = currTouchPos;
            ProcessTouchs();
           
        }


    }

    void ProcessTouchs()
    {
        // Horizontal is tested first, so a diagonal drag past both thresholds counts as left or
        // right; shorter drags fall to the final else.
        if(touchEndingPos.x - touchStartingPos.x > horizontalMoveRegognitionTreshold)
        {
            RandomMove();
            Debug.Log("Right Swipe");
        }
        else if (touchEndingPos.x - touchStartingPos.x < -horizontalMoveRegognitionTreshold)
        {
            RandomMove();
            Debug.Log("Left Swipe");
        }
        else if (touchEndingPos.y - touchStartingPos.y > verticalMoveRegognitionTreshold)
        {
            armTouch.armadilloAnimator.Play(AnimTypes.ArmUp.ToString());
            Debug.Log("Up Swipe");
        }
        else if (touchEndingPos.y - touchStartingPos.y < -verticalMoveRegognitionTreshold)
        {
            armTouch.armadilloAnimator.Play(AnimTypes.ArmDown.ToString());
            Debug.Log("Down Swipe");
        }
        else
        {
            RandomMove();
        }

    }

    void RandomMove()
    {
        // The integer overload excludes its upper bound, so only 0 or 1 is drawn, giving each
        // animation even odds.
        switch (Random.Range(0, 2))
        {
            case 0:
                armTouch.armadilloAnimator.Play(AnimTypes.ArmTouch2.ToString());
                break;
            case 1:
                armTouch.armadilloAnimator.Play(AnimTypes.ArmTouch1.ToString());
                break;
        }

    }


    IEnumerator CheckTouchDifference()
    {
        while (true)
        {
            // Movement over the last interval; it is zero while the pointer stays still.
            touchDifference = (currTouchPos - prevTouchPos);
            prevTouchPos = currTouchPos;
            yield return new WaitForSeconds(0.05f);
        }
    }

    

}
