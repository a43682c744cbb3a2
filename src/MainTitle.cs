/*
 * Runs the title screen. On start it pauses the game, plays the title music, tints the clouds for
 * night and fades out a cover sprite. The first click starts the village and clears away the title
 * and the clouds.
 */
using UnityEngine;

public class MainTitle : MonoBehaviour {
	private Game game;
	private bool hasStarted;
	public Transform[] clouds;

	public SpriteRenderer bgFade;

	// Use this for initialization
	void Start () {
		game = Camera.main.GetComponent<Game>();

		if(game.musicManager != null)
		{
			game.musicManager.playTitleMusic();
		}

		game.pauseGame();
		
		if (!game.getGameView().bgTop.getIsDay()) {
			// this means that the current scene is at night time
			int nbClouds = clouds.Length;
			// Season ids index the night colours starting from 1, so season 1 uses entry 0.
			Color lColor = game.getGameView().bgTop.colorBGNight[game.session.getSeasonId() - 1];
			for (int z = 0; z < nbClouds; z++) {
				// color the cloud itself
				clouds[z].GetComponent<SpriteRenderer>().color = lColor;
				// then color it's children
				foreach (Transform child in clouds[z].transform) {
					child.GetComponent<SpriteRenderer>().color = lColor;				
				}
			}
		}

		iTween.FadeTo(bgFade.gameObject, iTween.Hash("a", 0f, "time", 1.5f, "delay", 1f));
	}
	
	void OnMouseUpAsButton() {
		// hasStarted makes the click act only once.
		if(!hasStarted) {
			hasStarted = true;
		
			float delay = 1.2f;
			
			game.startVillage(delay);
			
			iTween.FadeTo(gameObject, iTween.Hash("a", 0f, "time", 1f));
			Destroy(gameObject, 1);
			
			int cloudLength = clouds.Length;
			for(int i=0; i < cloudLength; i++) {
				// Each cloud rises by 0.5 times its position in the array plus one, so the third
				// moves 1.5 units. Every cloud is destroyed at 3.2 s.
				iTween.MoveAdd(clouds[i].gameObject, iTween.Hash("y", 0.5f * (i + 1), "time", 1.5f, "delay", delay, "easeType","easeOutQuart"));
				Destroy(clouds[i].gameObject, delay + 2.0f);
			}
			
			game.isLoaded = true;
			game.playSound(SoundManager.SOUND_ID.MINERAL_COMBO_4);
		}
	}
}
