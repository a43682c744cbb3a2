/*
 * Shows an end-of-level banner that stays hidden from Start until init. init pauses the music,
 * dims the screen, walks the adventurer along a five-point path over four seconds, and plays a
 * happy or sad animation and sound. The banner shrinks away after four seconds and is destroyed at
 * 4.5 seconds, and OnDestroy removes the dim layer.
 */
using UnityEngine;
using SimpleJSON;
using System.Xml.Serialization;

public class AdventurerWin : MonoBehaviour  {
	public SpriteRenderer bgSprite;
	public Npc adventurer;

	void Start ()
	{
		gameObject.SetActive(false);
	}
	
	public void init (bool pIsHappy)
	{
		gameObject.SetActive(true);
		Game game = Camera.main.GetComponent<Game>();
		game.musicManager.pauseMusic();
		game.displayBlackTransparentBG();

		Vector3[] path = {	new Vector3(-10, adventurer.transform.position.y,0) ,
								new Vector3(-1, adventurer.transform.position.y,0),
								new Vector3(0, adventurer.transform.position.y,0),
								new Vector3(1, adventurer.transform.position.y,0),
								new Vector3(10, adventurer.transform.position.y,0)		};

		iTween.MoveTo(adventurer.gameObject, iTween.Hash("path", path, "time", 4f, "easeType", "linear"));

		iTween.ScaleFrom(gameObject, iTween.Hash("y", 0f, "time", 0.5f, "easeType", "easeInOutCubic"));

		if(pIsHappy)
		{
			adventurer.playAnim("good", 2.0f);
			game.playSound(SoundManager.SOUND_ID.LEVEL_COMPLETE);
		}
		else
		{
			adventurer.playAnim("bad", 0.0f);
			game.playSound(SoundManager.SOUND_ID.GAME_OVER);
		}
		
		iTween.ScaleTo(gameObject, iTween.Hash("y", 0f, "time", 0.5f, "easeType", "easeOutCubic", "delay", 4f));
		// Destroying at 4.5 s lets the 0.5 s shrink that starts at 4 s finish first.
		Destroy(gameObject, 4.5f);

	}

	private void OnDestroy()
	{
		Camera.main.GetComponent<Game>().hideBlackTransparentBG();
	}

}
