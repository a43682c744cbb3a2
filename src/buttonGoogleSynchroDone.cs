/*
 * Quits the application when clicked.
 */
using UnityEngine;

public class buttonGoogleSynchroDone : MonoBehaviour{

	private void OnMouseUpAsButton()
	{
		//closeWindow
		Application.Quit ();
	}

}
