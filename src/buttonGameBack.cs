/*
 * Anchors the back button near the screen's lower-left corner and sends clicks to the game's back
 * action.
 */
using UnityEngine;

public class buttonGameBack : MonoBehaviour {
	
	void Start(){
		// Without a Board parent, the camera position is added to the border offsets. Under a
		// Board, only the offsets are used, one unit higher.
		if(transform.parent.GetComponent<Board>() == null){
			transform.setXYPositions(Camera.main.transform.position.x + TuesdayCamera.getXLeftBorder()+0.5f, Camera.main.transform.position.y +TuesdayCamera.getYBottomBorder()+0.5f);
		}else{
			transform.setXYPositions(TuesdayCamera.getXLeftBorder()+0.5f, TuesdayCamera.getYBottomBorder()+1.5f);
		}
	}
	
	private void OnMouseUpAsButton()
	{
		Game game = Camera.main.GetComponent<Game>();
		game.btGameBackAction();
	}
}
