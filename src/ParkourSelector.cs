/*
 * Shows which of three bonus stages are open on a pop-up panel and launches the chosen one. Each
 * time the panel is enabled, it reads saved completion flags to set locks, buttons and labels,
 * then scales the panel in. Closing scales the panel out and then hands control back to the level
 * select UI manager. A play button loads the scene named after the button's own object.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ParkourSelector : MonoBehaviour {
	public LevelSelectUIManager levelSelectUIManager;
	public Text level2RequiredText;
	public Text level3RequiredText;
	public Text level4RequiredText;

	public GameObject level2Text;
	public GameObject level3Text;
	public GameObject level4Text;

	public GameObject level2Lock;
	public GameObject level3Lock;
	public GameObject level4Lock;

	public Button level2Button;
	public Button level3Button;
	public Button level4Button;

	public GameObject panelParent;

	void Start () {
		// These milestone numbers must match the PlayerPrefs keys checked in
		// CheckParkourLevelsUnlocked.
		level2RequiredText.text = LanguageLocalization.Instance.ConvertText("Level") +" 60";
		level3RequiredText.text = LanguageLocalization.Instance.ConvertText("Level") +" 90";
		level4RequiredText.text = LanguageLocalization.Instance.ConvertText("Level") +" 120";
	}

	void OnEnable() {
		// Starts from zero scale so the tween below grows the panel in over 0.2 seconds, with the
		// lock state already set.
		panelParent.transform.localScale = Vector3.zero;

		CheckParkourLevelsUnlocked();

		panelParent.transform.DOScale(1f, 0.2f);
	}

	public void ClosePanel(){
		StartCoroutine(ClosePanelProcess());
	}

	public IEnumerator ClosePanelProcess(){
		panelParent.transform.DOScale(0f, 0.1f);
		// Waits the length of the 0.1 second shrink tween so the panel is fully hidden before the
		// manager switches panels.
		yield return new WaitForSeconds(0.1f);
		levelSelectUIManager.ActivatePanel(LevelSelectorUIPanels.NONE);
	}
	
	void Update () {
	
	}

	public void PlayButtonPressed(Button button){
		// The button's GameObject name is used as the scene name, so each bonus button must be
		// named exactly after a scene in the build. Bonus stages are played as endless levels.
		GameManager.Instance.isEndlessLevel = true;
		SceneManager.LoadScene(button.gameObject.name);
	}

	/// <summary>
	/// Checks the highest milestone first and returns at the first flag found, so a set flag opens
	/// its stage and every lower one, whatever the lower flags hold. PlayerPrefs.GetInt returns 0
	/// for a missing key, so a fresh install reaches the last branch with all three stages locked.
	/// </summary>
	void CheckParkourLevelsUnlocked(){
		if(PlayerPrefs.GetInt("IsLevel120Completed") > 0){
			level2Lock.SetActive(false);
			level3Lock.SetActive(false);
			level4Lock.SetActive(false);
			
			level2Button.interactable = true;
			level3Button.interactable = true;
			level4Button.interactable = true;
			
			level2Text.SetActive(true);
			level3Text.SetActive(true);
			level4Text.SetActive(true);
			
			return;
		}
		
		if(PlayerPrefs.GetInt("IsLevel90Completed") > 0){
			level2Lock.SetActive(false);
			level3Lock.SetActive(false);
			level4Lock.SetActive(true);
			
			level2Button.interactable = true;
			level3Button.interactable = true;
			level4Button.interactable = false;
			
			level2Text.SetActive(true);
			level3Text.SetActive(true);
			level4Text.SetActive(false);
			
			return;
		}
		
		if(PlayerPrefs.GetInt("IsLevel60Completed") > 0){
			level2Lock.SetActive(false);
			level3Lock.SetActive(true);
			level4Lock.SetActive(true);
			
			level2Button.interactable = true;
			level3Button.interactable = false;
			level4Button.interactable = false;
			
			level2Text.SetActive(true);
			level3Text.SetActive(false);
			level4Text.SetActive(false);
			
			return;
		}
		else{
			level2Lock.SetActive(true);
			level3Lock.SetActive(true);
			level4Lock.SetActive(true);
			
			level2Button.interactable = false;
			level3Button.interactable = false;
			level4Button.interactable = false;
			
			level2Text.SetActive(false);
			level3Text.SetActive(false);
			level4Text.SetActive(false);
			
			return;
		}
	}
}
