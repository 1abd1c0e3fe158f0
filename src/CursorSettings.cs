using UnityEngine;

public class CursorSettings : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Screen.showCursor = false;
		// Set only once in Start; nothing here re-locks it later.
		Screen.lockCursor = true;
	}
	
}
