using UnityEngine;

public class TestLeanTween : MonoBehaviour {	
	
	public LeanTweenPath totoPath;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// C replays the slide-in along totoPath over 1.5 s. Needs a Pet component on this object.
		if(Input.GetKeyDown(KeyCode.C)){
			LeanTweenParams param = new LeanTweenParams();
			param.easeType = LeanTweenType.easeInSine;
			LeanTween.move(this.gameObject, totoPath.vec3, 1.5f,param.ToHash());
			gameObject.GetComponent<Pet>().animationManager.CrossFadeAnimation("SlideInIdle", 0.2f);
		}
	}
}
