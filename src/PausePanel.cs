/*
 * Pause panel that refreshes the life count and the countdown to the next life every frame, and
 * shows two toggles for music and sound. Each toggle's knob image is placed at the left or right
 * end of its track according to SoundManager's state. The mute buttons flip that state and then
 * reposition the knob, and OnEnable places both knobs from the stored state.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : MonoBehaviour
{
	public Text pausePanelCurrentLifeInfoText;
	public Text pausePanelCurrentLifeText;
	public GameObject musicSlider;
	public GameObject musicSliderImage;
	public GameObject soundSlider;
	public GameObject soundSliderImage;

	/// <summary>
	/// Text parts of the countdown, rebuilt every frame while lives are below the maximum.
	/// </summary>
	private string minutes;
	private string seconds;

	private void OnEnable()
	{
		CheckMuteConditions();
	}

	private void Update()
	{
		CheckRemainingLife();
	}

	/// <summary>
	/// The state is flipped first, so the check below reads the new value and the knob moves to
	/// match it.
	/// </summary>
	public void MuteMusicButtonPressed()
	{
		SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);
		SoundManager.Instance.ChangeMusicMuteCondition();
		if (SoundManager.Instance.CheckMusicMuteCondition() == 1)
		{
			// When the check returns 1, the knob goes to the track's left end: track position
			// minus half the track width plus half the knob width. For a 200-wide track and a
			// 60-wide knob that is an offset of -70, and the other branch uses +70.
			musicSliderImage.transform.localPosition = musicSlider.transform.position - new Vector3((musicSlider.GetComponent<RectTransform>().rect.size.x / 2f), 0, 0) + new Vector3((musicSliderImage.GetComponent<RectTransform>().rect.size.x / 2f), 0, 0);
		}
		else
		{
			musicSliderImage.transform.localPosition = musicSlider.transform.position + new Vector3((musicSlider.GetComponent<RectTransform>().rect.size.x / 2f), 0, 0) - new Vector3((musicSliderImage.GetComponent<RectTransform>().rect.size.x / 2f), 0, 0);
		}
	}

	public void MuteSoundButtonPressed()
	{
		SoundManager.Instance.PlaySound(SoundTypes.BUTTONCLICK);
		SoundManager.Instance.ChangeSoundMuteCondition();
		// Same left-or-right knob placement as for music, applied to the sound toggle.
		if (SoundManager.Instance.CheckSoundMuteCondition() == 1)
		{
			soundSliderImage.transform.localPosition = soundSlider.transform.position - new Vector3((soundSlider.GetComponent<RectTransform>().rect.size.x / 2f), 0, 0) + new Vector3((soundSliderImage.GetComponent<RectTransform>().rect.size.x / 2f), 0, 0);
		}
		else
		{
			soundSliderImage.transform.localPosition = soundSlider.transform.position + new Vector3((soundSlider.GetComponent<RectTransform>().rect.size.x / 2f), 0, 0) - new Vector3((soundSliderImage.GetComponent<RectTransform>().rect.size.x / 2f), 0, 0);
		}
	}

	/// <summary>
	/// At or above MaxLife the info text shows the localized "FULL" string; below it, a countdown
	/// shows instead. The life count itself is written in both cases.
	/// </summary>
	public void CheckRemainingLife()
	{
		if (GameConstants.Instance.CurrentLife >= GameConstants.Instance.MaxLife)
		{
			pausePanelCurrentLifeInfoText.text = LanguageLocalization.Instance.ConvertText("FULL");
		}
		else
		{
			UpdateTime();
		}
		pausePanelCurrentLifeText.text = GameConstants.Instance.CurrentLife.ToString();
	}

	/// <summary>
	/// For a whole-second count, 125 gives minutes "2" and seconds 5 padded to "05", producing
	/// "2:05". Minutes are not padded.
	/// </summary>
	private void UpdateTime()
	{
		minutes = (GameConstants.Instance.remainingTimeToIncreaseLife / 60).ToString();
		if ((GameConstants.Instance.remainingTimeToIncreaseLife % 60) < 10)
		{
			seconds = "0" + (GameConstants.Instance.remainingTimeToIncreaseLife % 60).ToString();
		}
		else
		{
			seconds = (GameConstants.Instance.remainingTimeToIncreaseLife % 60).ToString();
		}
		pausePanelCurrentLifeInfoText.text = minutes + ":" + seconds;
	}

	/// <summary>
	/// Same placement as the button handlers but without toggling, so reopening the panel shows the
	/// stored states.
	/// </summary>
	private void CheckMuteConditions()
	{
		if (SoundManager.Instance.CheckMusicMuteCondition() == 1)
		{
			musicSliderImage.transform.localPosition = musicSlider.transform.position - new Vector3((musicSlider.GetComponent<RectTransform>().rect.size.x / 2f), 0, 0) + new Vector3((musicSliderImage.GetComponent<RectTransform>().rect.size.x / 2f), 0, 0);
		}
		else
		{
			musicSliderImage.transform.localPosition = musicSlider.transform.position + new Vector3((musicSlider.GetComponent<RectTransform>().rect.size.x / 2f), 0, 0) - new Vector3((musicSliderImage.GetComponent<RectTransform>().rect.size.x / 2f), 0, 0);
		}

		if (SoundManager.Instance.CheckSoundMuteCondition() == 1)
		{
			soundSliderImage.transform.localPosition = soundSlider.transform.position - new Vector3((soundSlider.GetComponent<RectTransform>().rect.size.x / 2f), 0, 0) + new Vector3((soundSliderImage.GetComponent<RectTransform>().rect.size.x / 2f), 0, 0);
		}
		else
		{
			soundSliderImage.transform.localPosition = soundSlider.transform.position + new Vector3((soundSlider.GetComponent<RectTransform>().rect.size.x / 2f), 0, 0) - new Vector3((soundSliderImage.GetComponent<RectTransform>().rect.size.x / 2f), 0, 0);
		}
	}
}
