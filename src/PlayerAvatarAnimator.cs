/*
 * Bobs its object up and down forever; each half-second tween moves it 0.05 units relative to
 * wherever it is when that tween starts.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PlayerAvatarAnimator : MonoBehaviour {
	
	float animTime = 0.5f;
	
	void Start () {
		StartCoroutine(AnimateAvatar());
	}
	
	void Update () {
	
	}
	
	IEnumerator AnimateAvatar(){
		while(true){
			transform.DOLocalMove(transform.localPosition - new Vector3(0,0.05f,0), animTime);
			yield return new WaitForSeconds(animTime);

			transform.DOLocalMove(transform.localPosition + new Vector3(0,0.05f,0), animTime);
			yield return new WaitForSeconds(animTime);
		}
	}
}
