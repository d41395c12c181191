/*
 * Plays tutorialImages as a looping animation in tutorialImage, one frame every 0.08 seconds, and
 * wraps to the first frame after the last. The array needs at least one sprite, because frame 0 is
 * shown first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialPanel : MonoBehaviour
{
    public Image tutorialImage;
    public Sprite[] tutorialImages;

    private int imageCount;
    private int currentImage;

    private void Start()
    {
        imageCount = tutorialImages.Length;
        StartCoroutine(PlayTutorialImages());
    }

    private void Update()
    {
       
    }

    IEnumerator PlayTutorialImages()
    {
        while(true)
        {
            tutorialImage.sprite = tutorialImages[currentImage];
            yield return new WaitForSeconds(0.08f);

            currentImage++;

            if(currentImage>=imageCount)
            {
                currentImage = 0;
            }
            
        }
    }
}
