/*
 * Shows a season banner: tints the background, reveals that season's object, and fades in a
 * localized title and subtitle.
 */
using UnityEngine;

public class SeasonChangeView : MonoBehaviour {
	public Color[] colors;
	public Transform[] transformSeason;
	public SpriteRenderer background;
	public TextMesh title;
	public TextMesh subTitle;
	
	public void displaySeason(short pSeason) {
		// pSeason is 1-based, so season 1 reads index 0 of every array and string list.
		background.color = colors[pSeason-1];
		transformSeason[pSeason-1].gameObject.SetActive(true);
		
		title.text = LanguageManager.Instance.getStringArray("season_names[]",(short)(pSeason-1));
		subTitle.text = LanguageManager.Instance.getStringArray("season_subTitles[]",(short)(pSeason-1));
		
		iTween.FadeFrom(title.gameObject,iTween.Hash("amount",0f,"time",1f,"delay",1f));
		iTween.FadeFrom(subTitle.gameObject,iTween.Hash("amount",0f,"time",1f,"delay",2f));
	}
}
