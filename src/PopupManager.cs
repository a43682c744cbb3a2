using UnityEngine;
using System.Collections.Generic;

public class PopupManager : MonoBehaviour {

	/// <summary>
	/// Pending popups in arrival order; it is created in Start, so popups can only be queued once
	/// Start has run.
	/// </summary>
	private List<GameObject> listOfPopups;
	// Use this for initialization
	void Start () {
		listOfPopups = new List<GameObject>();
	}

	public void addPopup(GameObject pPopup, bool pPopupActive)
	{
		listOfPopups.Add (pPopup);
		pPopup.SetActive (pPopupActive);
		if (pPopupActive) 
		{
			// Only popups shown when added are tweened, using the camera's x at call time.
			iTween.MoveTo(pPopup.gameObject, iTween.Hash("x", Camera.main.transform.position.x - 8, "time", 0.3f));
		}
	}

	public void addPopup(GameObject pPopup)
	{
		addPopup (pPopup, false);
	}

	public GameObject getNextPopup()
	{
		if (listOfPopups.Count > 0) 
		{
			// First in, first out: the oldest popup comes back, and null is returned when none
			// wait.
			GameObject tmpPopup = listOfPopups[0];
			if (tmpPopup.activeSelf)
			{
				iTween.MoveTo(tmpPopup.gameObject, iTween.Hash("x", Camera.main.transform.position.x, "time", 0.3f));
			}
			listOfPopups.RemoveAt(0);
			return tmpPopup;
		}
		return null;
	}
}
