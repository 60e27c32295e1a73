using UnityEngine;
public class LangPressMono : MonoBehaviour {
	bool bpress;
	float pressTime;
	public GetObjBack action;
	// Use this for initialization
	void Start () {
		bpress = false;
		UIEventListener.Get(gameObject).onPress = delegate(GameObject o,bool state) {
			bpress = state;
			if(state)
				pressTime = Time.realtimeSinceStartup;
		};
	}
	
	// Update is called once per frame
	void Update () {
		// Real time ignores timeScale, so pausing doesn't delay it. Clearing bpress makes it fire
		// once per press, not every frame.
		if (bpress && Time.realtimeSinceStartup - pressTime >= 1f) {
			if(action != null)
				action(gameObject);
			bpress = false;
		}
	}
}
