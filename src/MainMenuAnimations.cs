/*
 * Drifts three cloud layers of the main menu back and forth horizontally over a background sprite.
 * Start measures how much wider each cloud sprite is than the background, then sets a first route
 * for each layer. Every frame, Update gives a layer a reversed route once it has reached its
 * destination, then advances all three lerps. Each layer keeps its own timer, start point,
 * destination and direction, and the three regions differ only in which fields they use.
 */
using UnityEngine;

public class MainMenuAnimations : MonoBehaviour {
	public SpriteRenderer mainBgImage;
	float mainBgWidth;

	public GameObject topClouds;
	public SpriteRenderer topCloudImage;
	public float topCloudAnimTime;
	/// <summary>
	/// Cloud sprite width minus background width is the total horizontal travel of this layer; for
	/// example, a cloud 30 wide over a background 20 wide gives 10.
	/// </summary>
	float topCloudWidthOffset;
	float topCloudTimer;
	bool isTopCloudGoingRight; 
	Vector3 topCloudDestination;
	Vector3 topCloudCurrentPos;

	public GameObject middleClouds;
	public SpriteRenderer middleCloudImage;
	public float middleCloudAnimTime;
	float middleCloudWidthOffset;
	float middleCloudTimer;
	bool isMiddleCloudGoingRight; 
	Vector3 middleCloudDestination;
	Vector3 middleCloudCurrentPos;

	public GameObject bottomClouds;
	public SpriteRenderer bottomCloudImage;
	public float bottomCloudAnimTime;
	float bottomCloudWidthOffset;
	float bottomCloudTimer;
	bool isBottomCloudGoingRight; 
	Vector3 bottomCloudDestination;
	Vector3 bottomCloudCurrentPos;
	
	void Start () {
		//Calculate Animation Width
		mainBgWidth = mainBgImage.sprite.bounds.size.x;
		topCloudWidthOffset = topCloudImage.sprite.bounds.size.x - mainBgWidth;
		middleCloudWidthOffset = middleCloudImage.sprite.bounds.size.x - mainBgWidth;
		bottomCloudWidthOffset = bottomCloudImage.sprite.bounds.size.x - mainBgWidth;

		SetTopCloudNewRoute(true);
		SetMiddleCloudNewRoute(true);
		SetBottomCloudNewRoute(true);
	}
	
	void Update () {
		// Unity's Vector3 == compares within a small tolerance, and the lerp below clamps at its
		// end. So a finished leg matches here on the following frame, and the route flips.
		if(topClouds.transform.localPosition ==  topCloudDestination){
			SetTopCloudNewRoute(false);
		}

		if(middleClouds.transform.localPosition ==  middleCloudDestination){
			SetMiddleCloudNewRoute(false);
		}

		if(bottomClouds.transform.localPosition ==  bottomCloudDestination){
			SetBottomCloudNewRoute(false);
		}

		AnimateTopCloud();
		AnimateMiddleCloud();
		AnimateBottomCloud();
	}

	#region TopCloud
	/// <summary>
	/// Starts a new leg from the layer's current position and flips direction. The direction flag
	/// starts false, so the first leg goes right. That first leg covers only half the offset; every
	/// later leg covers the full offset, so the cloud swings evenly around where it started.
	/// Example: an offset of 10 from x 0 gives destinations 5, then -5, then 5. A negative offset,
	/// from a cloud narrower than the background, makes every move go the other way.
	/// </summary>
	void SetTopCloudNewRoute(bool isFirstRoute){
		topCloudTimer = 0;
		topCloudCurrentPos = topClouds.transform.localPosition;

		if(isTopCloudGoingRight){
			isTopCloudGoingRight =false;

			if(isFirstRoute){
				topCloudDestination = topCloudCurrentPos -new Vector3(topCloudWidthOffset/2, 0, 0);
			}
			else{
				topCloudDestination = topCloudCurrentPos -new Vector3(topCloudWidthOffset, 0, 0);
			}
		}
		else{
			isTopCloudGoingRight =true;

			if(isFirstRoute){
				topCloudDestination = topCloudCurrentPos +new Vector3(topCloudWidthOffset/2, 0, 0);
			}
			else{
				topCloudDestination = topCloudCurrentPos +new Vector3(topCloudWidthOffset, 0, 0);
			}
		}
	}

	/// <summary>
	/// The timer divided by the anim time is the lerp fraction, so every leg lasts topCloudAnimTime
	/// seconds whatever its length. The first, half-length leg therefore moves at half speed.
	/// </summary>
	void AnimateTopCloud(){
		topCloudTimer += Time.deltaTime;
		topClouds.transform.localPosition = Vector3.Lerp(topCloudCurrentPos, topCloudDestination, topCloudTimer/topCloudAnimTime);
	}
	#endregion

	#region MiddleCloud
	void SetMiddleCloudNewRoute(bool isFirstRoute){
		middleCloudTimer = 0;
		middleCloudCurrentPos = middleClouds.transform.localPosition;

		if(isMiddleCloudGoingRight){
			isMiddleCloudGoingRight =false;

			if(isFirstRoute){
				middleCloudDestination = middleCloudCurrentPos -new Vector3(middleCloudWidthOffset/2, 0, 0);
			}
			else{
				middleCloudDestination = middleCloudCurrentPos -new Vector3(middleCloudWidthOffset, 0, 0);
			}
		}
		else{
			isMiddleCloudGoingRight =true;

			if(isFirstRoute){
				middleCloudDestination = middleCloudCurrentPos +new Vector3(middleCloudWidthOffset/2, 0, 0);
			}
			else{
				middleCloudDestination = middleCloudCurrentPos +new Vector3(middleCloudWidthOffset, 0, 0);
			}
		}
	}
	
	void AnimateMiddleCloud(){
		middleCloudTimer += Time.deltaTime;
		middleClouds.transform.localPosition = Vector3.Lerp(middleCloudCurrentPos, middleCloudDestination, middleCloudTimer/middleCloudAnimTime);
	}
	#endregion

	#region BottomCloud
	void SetBottomCloudNewRoute(bool isFirstRoute){
		bottomCloudTimer = 0;
		bottomCloudCurrentPos = bottomClouds.transform.localPosition;
		
		if(isBottomCloudGoingRight){
			isBottomCloudGoingRight =false;
			
			if(isFirstRoute){
				bottomCloudDestination = bottomCloudCurrentPos -new Vector3(bottomCloudWidthOffset/2, 0, 0);
			}
			else{
				bottomCloudDestination = bottomCloudCurrentPos -new Vector3(bottomCloudWidthOffset, 0, 0);
			}
		}
		else{
			isBottomCloudGoingRight =true;
			
			if(isFirstRoute){
				bottomCloudDestination = bottomCloudCurrentPos +new Vector3(bottomCloudWidthOffset/2, 0, 0);
			}
			else{
				bottomCloudDestination = bottomCloudCurrentPos +new Vector3(bottomCloudWidthOffset, 0, 0);
			}
		}
	}
	
	void AnimateBottomCloud(){
		bottomCloudTimer += Time.deltaTime;
		bottomClouds.transform.localPosition = Vector3.Lerp(bottomCloudCurrentPos, bottomCloudDestination, bottomCloudTimer/bottomCloudAnimTime);
	}
	#endregion
}
