/*
 * A component whose Start and Update methods do nothing.
 */
using UnityEngine;

public class MenuLabel : MonoBehaviour {
	void Start () {
	}
	
	void Update () {
	
	}
}
