using UnityEngine;

/// <summary>
/// This component has empty Awake, Start and Update methods, so it does nothing at runtime.
/// </summary>
public class loadingMessage : MonoBehaviour {
	
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
