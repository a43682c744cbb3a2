using UnityEngine;

public class buttonUndo : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// The undo button starts disabled and stays off until something enables it.
		GetComponent<Button>().setActive(false);
	}
}
