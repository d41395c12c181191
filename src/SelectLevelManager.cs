/*
 * Runs the scrollable level map: it stacks background images vertically, puts the player avatar on
 * the last entered level and, after a finished level, walks it to the next one. Mouse drags in the
 * Windows editor move the camera directly, and a release flings it with eased inertia, with camera
 * height held between minY and maxY. It also opens the daily gift or rate-us panel, pays out gifts
 * and syncs the player's level with a Facebook score.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class SelectLevelManager : MonoBehaviour {
	public TouchCamera touchCamera;

	public GameObject playerAvatar;
	public LevelSelectUIManager levelSelectUIManager;
	
	public GiftType currentGiftType;
	
	public GameObject mainCam;
	public GameObject[] bg;
	public GameObject DailyGift;
	
	public float maxY;
	public float minY;
	
	float bgHeight;
	int bgCount;
	float mouseYAxis;

	int lastlyEnteredLevel;

	GameObject currentLevelGO;
	GameObject nextLevelGO;
	
	float camDestinationAfterScroll;
	Vector3 cameraDestPos;
	float scrollSpeed;
		
	public bool isAvatarAnimating = true;

	float calculatedYForCam;
	
	void Start () {
		SoundManager.Instance.StopSound(BgSoundTypes.INGAMEBGMUSIC);
		if(!SoundManager.Instance.menuBgMusic.isPlaying){
			SoundManager.Instance.PlaySound(BgSoundTypes.MENUBGMUSIC);
		}

		// Orthographic size is half the view height, so each background is one screen tall.
		// Example: a size of 5 and four backgrounds give a bgHeight of 10, backgrounds at y 0, 10,
		// 20 and 30, and a camera range of 0.1 to 29.9. Inspector values of minY and maxY are
		// replaced here.
		bgHeight = Camera.main.orthographicSize * 2;
		bgCount = bg.Length;
		
		minY = 0.1f;
		maxY = (bgCount-1)*bgHeight - 0.1f;
		
		PlaceBgs();
		DayCheckForGift();
		
		GetLastlyEnteredLevel();
		LocateAvatar(lastlyEnteredLevel);
		
		if(GameManager.Instance.isCurrentLevelFinished){
			SoundManager.Instance.PlaySound(SoundTypes.ARMADILLONEXTLEVEL);

			StartCoroutine(GetNeededLevelParamsAndAnimateAvatar());
		}
		else{
			ScrollCamera(0);
			isAvatarAnimating = false;
		}
	}

	void Update () {
		mouseYAxis = Input.GetAxis("Mouse Y");
		
		// A new press cancels any fling still running: the destination becomes the current
		// position, and the stored drag speeds are cleared.
		if(Input.GetMouseButtonDown(0) ){
			scrollSpeed = 0;
			cameraDestPos = mainCam.transform.position;
			touchCamera.touchAxisY = 0;
			mouseYAxis = 0;
		}

		if(!DailyGift.activeSelf){
			// Direct dragging only runs in the Windows editor with a mouse, and moving the mouse
			// down by d raises the camera by d/2. The outer check needs the camera already inside
			// the range. When a step would leave the range, the result is clamped instead, and x
			// is set to 0.
			if(Input.GetMouseButton(0) && !CheckIsTouchOverUI() && levelSelectUIManager.selectedPanel == LevelSelectorUIPanels.NONE && !isAvatarAnimating && Input.touches.Length <= 0 && Application.platform == RuntimePlatform.WindowsEditor ){
				if(mainCam.transform.position.y <= maxY && mainCam.transform.position.y >= minY ){
					if(mainCam.transform.position.y + mouseYAxis/-2 <= maxY && mainCam.transform.position.y + mouseYAxis/-2 >= minY){
						mainCam.transform.position = mainCam.transform.position + new Vector3(0, mouseYAxis/-2 , 0);
					}
					else{
						calculatedYForCam = mainCam.transform.position.y + mouseYAxis/-2;
						calculatedYForCam = Mathf.Clamp(calculatedYForCam, minY, maxY);
						
						mainCam.transform.position = new Vector3(0,calculatedYForCam,mainCam.transform.position.z);
					}
				}
			}
			
			// On release, the fling speed comes from the mouse in the editor and from TouchCamera
			// elsewhere. Then a camera left outside the range is tweened back in.
			if(Input.GetMouseButtonUp(0) && levelSelectUIManager.selectedPanel == LevelSelectorUIPanels.NONE){
				if(Application.platform == RuntimePlatform.WindowsEditor){
					ScrollCamera(mouseYAxis/-4);
				}
				else{
					ScrollCamera(touchCamera.touchAxisY/2);
				}

				ScrollCameraToProperPosition();
			}
			
			// Each frame closes a fraction of 5 times deltaTime of the remaining gap to the fling
			// destination, giving an eased stop. scrollSpeed stays nonzero until the next press or
			// a zero-speed ScrollCamera.
			if(scrollSpeed != 0){
				mainCam.transform.position = Vector3.Lerp(mainCam.transform.position, cameraDestPos, Time.deltaTime * 5);
			}
		}
	}

	/// <summary>
	/// Adds the reward for currentGiftType to the saved counters and refreshes the UI. With true,
	/// it also plays the gift sound and opens the double-your-gift panel. With false, it adds the
	/// same reward again without opening a panel. A type not in the switch adds nothing.
	/// </summary>
	public void ExecuteGainedGift(bool isFirstTime){
		switch(currentGiftType){
		case GiftType.FIREBALL :
			Debug.Log("Gift : FireBall");
			GameConstants.Instance.FireBallInventory ++;
			break;
			
		case GiftType.FIREAMMO :
			Debug.Log("Gift : FireAmmo");
			GameConstants.Instance.FireAmmoInventory ++;
			break;
			
		case GiftType.SLOWDOWN :
			Debug.Log("Gift : Slowdown");
			GameConstants.Instance.SlowDownInventory ++;
			break;
			
		case GiftType.GEM :
			GameConstants.Instance.CurrentGem ++;
			Debug.Log("Gift : Gem");
			break;
			
		case GiftType.TRIPLEGEM :
			GameConstants.Instance.CurrentGem += 3;
			Debug.Log("Gift : TripleGem");
			break;
			
		case GiftType.MULTIPLEGEM :
			GameConstants.Instance.CurrentGem += 5;
			Debug.Log("Gift : TripleGem");
			break;
			
		case GiftType.PACKAGE :
			GameConstants.Instance.FireBallInventory ++;
			GameConstants.Instance.FireAmmoInventory ++;
			GameConstants.Instance.SlowDownInventory ++;
			GameConstants.Instance.CurrentGem ++;
			Debug.Log("Gift : Package");
			break;
			
		case GiftType.LIFE :
			GameConstants.Instance.CurrentLife ++;
			Debug.Log("Gift : Life");
			break;
		}

		levelSelectUIManager.UpdateUIElements();
		
		if(isFirstTime){
			Debug.Log("FirstGift");
			SoundManager.Instance.PlaySound(SoundTypes.GIFTGAINED);
			levelSelectUIManager.ActivatePanel(LevelSelectorUIPanels.DOUBLEYOURGIFT);
		}
		else{
			Debug.Log("Gift Doubled");
		}
	}
	
	/// <summary>
	/// Tweens the camera over 0.5 seconds to the avatar's height, clamped to the camera range.
	/// </summary>
	public void ScrollCameraToAvatar(){
		if(playerAvatar.transform.position.y < minY)
			mainCam.transform.DOMove(new Vector3(mainCam.transform.position.x, minY , mainCam.transform.position.z), 0.5f);
		else if(playerAvatar.transform.position.y > maxY)
			mainCam.transform.DOMove(new Vector3(mainCam.transform.position.x, maxY , mainCam.transform.position.z), 0.5f);
		else
			mainCam.transform.DOMove(new Vector3(mainCam.transform.position.x, playerAvatar.transform.position.y , mainCam.transform.position.z), 0.5f);
	}
	
	/// <summary>
	/// Sets the fling target 30 times the speed away from the current height, pulled 0.1 inside any
	/// limit it reaches. Example: with maxY 29.9, height 29 and speed 0.2 give 35, so the target
	/// becomes 29.8. A speed of 0 only stops the fling. x and z come from the previous
	/// cameraDestPos, which a press sets to the camera position.
	/// </summary>
	void ScrollCamera(float mouseSpeed){
		scrollSpeed = mouseSpeed * 30;
		camDestinationAfterScroll = mainCam.transform.position.y + mouseSpeed * 30;
		
		if(camDestinationAfterScroll <= minY)
			camDestinationAfterScroll = minY + 0.1f;
		else if(camDestinationAfterScroll >= maxY)
			camDestinationAfterScroll = maxY - 0.1f;
		
		cameraDestPos = new Vector3(cameraDestPos.x, camDestinationAfterScroll, cameraDestPos.z);
	}

	void ScrollCameraToProperPosition(){
		if(mainCam.transform.position.y < minY){
			mainCam.transform.DOMoveY(minY + 0.1f, 0.5f);
		}
		else if(mainCam.transform.position.y > maxY){
			mainCam.transform.DOMoveY(maxY - 0.1f, 0.5f);
		}
	}

	#region CheckFunctions

	void PlaceBgs(){
		for(int a = 0; a < bgCount; a++){
			bg[a].transform.position = new Vector3(0,  bgHeight * a ,0);
		}
	}
	
	/// <summary>
	/// The gift takes priority over the rate-us prompt. Setting selectedPanel directly marks the
	/// gift circle as the open panel, which blocks drag and release scrolling until it changes.
	/// </summary>
	void DayCheckForGift(){
		if(GameConstants.Instance.DayCheckForGift()){
			SoundManager.Instance.PlaySound(SoundTypes.ARPEFFECT);
			
			DailyGift.SetActive(true);
			levelSelectUIManager.selectedPanel = LevelSelectorUIPanels.GIFTCIRCLE;
		}
		else{
			if(GameConstants.Instance.DayCheckForRateUs()){
				levelSelectUIManager.ActivatePanel(LevelSelectorUIPanels.RATEUS);
			}
		}
	}
	
	bool CheckIsTouchOverUI(){
		if(Input.touchCount > 0){
			if(!EventSystem.current.IsPointerOverGameObject(Input.touches[0].fingerId)){
				return false;
			}
			return true;
		}
		else{
			if(!EventSystem.current.IsPointerOverGameObject()){
				return false;
			}
			return true;
		}
	}
	
	#endregion
	
	#region LevelSetFunctions

	/// <summary>
	/// Values at or below 1, including the 0 that a missing saved key gives, fall back to Level1.
	/// The avatar sits 0.75 above the level object and 1 nearer the camera on z. The camera jumps
	/// to the avatar's height, clamped to the range.
	/// </summary>
	void LocateAvatar(int currentLevel){
		if(currentLevel <= 1){
			currentLevel = 1;
		}
		
		playerAvatar.transform.position = GameObject.Find("Level" + currentLevel).transform.position + new Vector3(0,0.75f,-1);
		
		mainCam.transform.position = new Vector3(mainCam.transform.position.x, playerAvatar.transform.position.y, mainCam.transform.position.z);
		
		if(playerAvatar.transform.position.y < minY){
			mainCam.transform.position = new Vector3(mainCam.transform.position.x, minY, mainCam.transform.position.z);
		}
		
		if(playerAvatar.transform.position.y > maxY){
			mainCam.transform.position = new Vector3(mainCam.transform.position.x, maxY, mainCam.transform.position.z);
		}
	}
	
	/// <summary>
	/// Waits 0.7 seconds while the next tile plays its unlock animation, or 0.5 seconds without
	/// one. It then sets the avatar on the current level and tweens the avatar and camera toward
	/// the next level together over one second, with the camera target clamped. Afterwards,
	/// ScrollCamera(0) pins the fling target where the camera stopped, and scrolling is released.
	/// </summary>
	IEnumerator GetNeededLevelParamsAndAnimateAvatar(){
		// Moves on only when the stars held are at least the next level's RequiredStars, as its tile
		// opens. The levels array is indexed by lastlyEnteredLevel + 1 and so must hold that index.
		if(lastlyEnteredLevel < GameConstants.Instance.totalLevelCount && 
			LevelParameters.Instance.levels[lastlyEnteredLevel+1].RequiredStars <= GameConstants.Instance.CurrentStars){
			currentLevelGO = GameObject.Find("Level" + lastlyEnteredLevel);
			
			if(lastlyEnteredLevel == GameConstants.Instance.totalLevelCount)
				nextLevelGO = GameObject.Find("Level" + (lastlyEnteredLevel));
			else
				nextLevelGO = GameObject.Find("Level" + (lastlyEnteredLevel + 1));
			
			if(GameManager.Instance.isNewLevelUnlocked){
				StartCoroutine(nextLevelGO.GetComponent<SingleLevelManager>().AnimateLevelUnlocked());
				yield return new WaitForSeconds(0.7f);
			}
			else{
				yield return new WaitForSeconds(0.5f);
			}
			
			playerAvatar.transform.position = currentLevelGO.transform.position + new Vector3(0,0.75f,-1);

			mainCam.transform.position = new Vector3(mainCam.transform.position.x, Mathf.Clamp(playerAvatar.transform.position.y, minY, maxY), mainCam.transform.position.z);

			playerAvatar.transform.DOMove(nextLevelGO.transform.position + new Vector3(0,0.75f,-1), 1f);
			
			if((nextLevelGO.transform.position.y + 0.75f) < minY){
				mainCam.transform.DOMove(new Vector3(mainCam.transform.position.x, minY, mainCam.transform.position.z), 1f);
			}
			else if((nextLevelGO.transform.position.y + 0.75f) > maxY){
				mainCam.transform.DOMove(new Vector3(mainCam.transform.position.x, maxY, mainCam.transform.position.z), 1f);
			}
			else{
				mainCam.transform.DOMove(new Vector3(mainCam.transform.position.x, nextLevelGO.transform.position.y + 0.75f, mainCam.transform.position.z), 1f);
			}
			
			yield return new WaitForSeconds(1f);
			
			ScrollCamera(0);
			isAvatarAnimating = false;
		}
		// With no walk to run, scrolling is allowed at once.
		isAvatarAnimating = false;
	}

	void GetLastlyEnteredLevel(){
		lastlyEnteredLevel = PlayerPrefs.GetInt(GameConstantPlayerPrefs.LASTLYENTEREDLEVEL.ToString());
	}
	#endregion

	#region FACEBOOK API

	/// <summary>
	/// Posts the value as the score field to the Graph API scores edge of the signed-in user; the
	/// callback only logs the raw reply.
	/// </summary>
	public void PostScore(int currentScore){
		var scoreData = new Dictionary<string,string>(); 
		
		scoreData.Add("score", currentScore.ToString());
		
		FB.API("/me/scores/", HttpMethod.POST, PostScoreCallBack, scoreData);
	}
	
	void PostScoreCallBack(IGraphResult response){
		Debug.Log(response.RawResult);
	}

	public void GetUserScoreAndUpdateIfRequired(){
		FB.API ("me?fields=scores", HttpMethod.GET, UserInfosCallback);	
	}

	/// <summary>
	/// Reads the first entry of the user's scores. When it is below the current level number, it
	/// posts the level number as the new score, so the stored score tracks level progress.
	/// </summary>
	void UserInfosCallback(IGraphResult response) {
		var json = JSON.Parse(response.RawResult);
		Debug.Log("Score : " + json["scores"]["data"][0]["score"].Value);
		
		int facebookScore = json["scores"]["data"][0]["score"].AsInt;
		if(facebookScore < GameManager.Instance.currentLevel)
			PostScore(GameManager.Instance.currentLevel);
	}
	#endregion
}
