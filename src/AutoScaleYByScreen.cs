/*
 * On screens narrower than 16:9, shrinks the x and y scale to the ratio and lowers the object: a
 * 4:3 screen gives ratio 0.75 and a drop of 2.025.
 */
using UnityEngine;

public class AutoScaleYByScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
		float ratioBaseRes = 16f/9f;
		float currentRatioSreen = 1f*Screen.width/Screen.height;
		float ratio = currentRatioSreen/ratioBaseRes;
		if(ratio < 0.99f){
			Vector3 v3 = transform.localScale;
			Vector3 pos = transform.position;
			if(Mathf.Abs(currentRatioSreen - 4f/3f) > 0.1f){
				pos.y -= ratio * 1.7f;
			}
			else{
				pos.y -= ratio * 2.7f;
			}
			
			v3.x = ratio;
			v3.y = ratio;
			transform.localScale = v3;
			transform.position = pos;
		}
	}
}
