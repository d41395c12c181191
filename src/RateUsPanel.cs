/*
 * Rate-us prompt that plays a frame animation loaded from resources and pulses its rate button.
 * Both coroutines start on every enable and stop when the GameObject is deactivated. Pressing rate
 * opens the store page, records in PlayerPrefs that the game was rated, and hands control to the
 * level-select UI's warning confirmation.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RateUsPanel : MonoBehaviour
{
    public LevelSelectUIManager levelSelectUIManager;
    public Sprite[] animSprites;
    public Image animImage;
    public GameObject rateUsButton;

    private int currentSprite;
    private int spriteCount;

    private void Start()
    {
    }

    private void OnEnable()
    {
        // Frames are loaded, and played from the first, on every enable; an empty folder gives zero
        // frames and the animation loop never runs.
        animSprites = Resources.LoadAll<Sprite>("Animations/LivesEnd/");
        spriteCount = animSprites.Length;
        currentSprite = 0;
        StartCoroutine(PlayAnim());
        StartCoroutine(RateUsButtonAnim());
    }

    private void Update()
    {
    }

    public void RateUsButtonPressed()
    {
        Application.OpenURL("market://details?id=com.example.ArmadilloBrickBreaker");
        // Stored under the enum member's name as the key, with 1 as the value.
        PlayerPrefs.SetInt(GameConstantPlayerPrefs.ISRATED.ToString(), 1);
        levelSelectUIManager.ConfirmWarning();
    }

    /// <summary>
    /// Shows each frame for 0.075 s, so 20 frames take about 1.5 s. After the last frame it holds
    /// that frame for 4 s, resets to the first, starts a fresh copy of itself and ends the current
    /// one.
    /// </summary>
    public IEnumerator PlayAnim()
    {
        while (currentSprite < spriteCount)
        {
            animImage.sprite = animSprites[currentSprite];
            currentSprite++;
            if (currentSprite >= spriteCount)
            {
                yield return new WaitForSeconds(4);
                currentSprite = 0;
                StartCoroutine(PlayAnim());
                break;
            }
            yield return new WaitForSeconds(.075f);
        }
    }

    /// <summary>
    /// Punches the button every second; each punch also lasts 1 s, so the pulse is continuous.
    /// </summary>
    public IEnumerator RateUsButtonAnim()
    { 
        while(true)
        {
            rateUsButton.transform.DOPunchScale(new Vector3(.15f, .15f, .15f), 1f,3);
            yield return new WaitForSeconds(1);
        }
    }
}
