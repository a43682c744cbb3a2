/*
 * Opens the forum page in the system browser when clicked.
 */
using UnityEngine;

public class buttonVisitForum : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}

   void OnMouseUpAsButton()
   {
      Application.OpenURL("http://www.forum.example/forum/viewforum.php?f=3");
   }
}
