/*
 * Fills the game-over panel on start: the score, a message with "@" replaced by the session id,
 * and a highscore label if PlayerInfo accepts the score.
 */
using UnityEngine;

public class GameOverScreen : MonoBehaviour {
	public IncrementalText scoreValue;
	public TextMesh gameOverMessage;
	public TextMesh newHighscore;
	public Transform gameoverTransform;
	public Transform gameoverbgShake;
	// Use this for initialization
	void Start () {
		newHighscore.gameObject.SetActive(false);
		Game game = Camera.main.GetComponent<Game>();
		scoreValue.setTextDirect(game.getScore());
		
		string message = LanguageManager.Instance.getString("gameover_message");
		message = message.Replace("@", game.session.getId().ToString());
		gameOverMessage.text = TextUtilsTQ.formatString(message, 120, 3);
		
		if(PlayerInfo.Instance.checkAndsetHighScore(game.getScore())){
			newHighscore.gameObject.SetActive(true);
			iTween.ScaleFrom(newHighscore.gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.3f, "delay", 1.5f));
		}
		
		// The background shakes for this delay and is then destroyed. The panel scale-in and the
		// sound wait the same delay.
		float delay = 0.5f;
		iTween.ShakeScale(gameoverbgShake.gameObject, iTween.Hash("x", 0.05f, "y", 0.05f, "time", delay));
		Destroy(gameoverbgShake.gameObject, delay);
		iTween.ScaleFrom(gameoverTransform.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 1f, "delay", delay, "easeType", "easeOutElastic"));
		
		game.playSoundDelay(SoundManager.SOUND_ID.MINERAL_COMBO_3, delay);
	}
}
