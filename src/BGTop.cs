/*
 * Sets up the top background for a season and time of day. setSeason picks the season sprite and
 * turns on snow only in winter and rain only in fall, and only when weather effects are requested.
 * setDay stores the day flag and calls mustShowSunAndMoon. That method shows the sun by day and
 * the moon by night, and tints the background and score text to match.
 */
using System;
using UnityEngine;
using SimpleJSON;
using System.Xml.Serialization;

public class BGTop : MonoBehaviour  {
	public SpriteRenderer sun;
	public SpriteRenderer moon;
    
    public ParticleSystem snowParticuleSystem;
    public ParticleSystem rainParticuleSystem;

	public Sprite[] bgSeasons;
    public Color[] colorSeasons;
    public Color[] colorSeasonsNight;
    public Color[] colorBGNight;
    public Color[] colorHeroNight;
    private bool isDay = true;
    
	void Start ()
    {
        hideSunAndMoon();
	}

	public void setSeason(Int16 pSeasonId, bool pWeatherEffect)
	{
        // Season ids start at 1, so season 1 uses bgSeasons[0]; colorBGNight below is indexed the
        // same way.
        GetComponent<SpriteRenderer>().sprite = bgSeasons[pSeasonId - 1];
        if (pSeasonId == Constants.SEASON_ID_WINTER && pWeatherEffect)
            startSnow();
        else
            stopSnow();

        if (pSeasonId == Constants.SEASON_ID_FALL && pWeatherEffect)
            rainParticuleSystem.gameObject.SetActive(true);
        else
            rainParticuleSystem.gameObject.SetActive(false);
	}

    public void setDay(bool pIsDay, Int16 pSeasonId)
    {
        isDay = pIsDay;
        mustShowSunAndMoon(pSeasonId);
    }

    public bool getIsDay()
    {
        return isDay;
    }

    private void setDisplaySun(bool pDisplay, Int16 pSeasonId)
    {
        // Both branches below override this assignment; outside spring and summer the sun stays
        // hidden even by day.
        sun.renderer.enabled = pDisplay;
        if(pSeasonId == Constants.SEASON_ID_SPRING || pSeasonId == Constants.SEASON_ID_SUMMER)
        {
			sun.GetComponent<Light>().enabled = pDisplay;
			sun.renderer.enabled = pDisplay;
			if(pDisplay)
				iTween.MoveTo(sun.gameObject, iTween.Hash("y", 6.5f, "easeType", "easeOutQuart", "time", 0.5f, "delay", 0.5f));
			else
				iTween.MoveTo(sun.gameObject, iTween.Hash("y", 4.5f, "easeType", "easeOutQuart", "time", 0.5f));
		}
		else
		{
			sun.GetComponent<Light>().enabled = false;
			sun.renderer.enabled = false;
		}
    }

    public void hideSunAndMoon()
    {
        sun.GetComponent<Light>().enabled = false;
        sun.renderer.enabled = false;
        moon.renderer.enabled = false;
        moon.GetComponent<Light>().enabled = false;
    }

    public void mustShowSunAndMoon(Int16 pSeasonId) {
        setDisplaySun(isDay, pSeasonId);
        setDisplayMoon(!isDay);
        Game game = Camera.main.GetComponent<Game>();
        if (isDay)
        {            
            GetComponent<SpriteRenderer>().color = Color.white;
            // The score text is black on the untinted day background and white on the night tint.
            game.getGameView().scoreValue.GetComponent<TextMesh>().color = Color.black;
        }
        else
        {
            GetComponent<SpriteRenderer>().color = colorBGNight[pSeasonId - 1];
            game.getGameView().scoreValue.GetComponent<TextMesh>().color = Color.white;
        }
    }

    private void setDisplayMoon(bool pDisplay)
    {
        moon.renderer.enabled = pDisplay;
        moon.GetComponent<Light>().enabled = pDisplay;
        // Hiding the moon only disables its renderer and light; it is not moved back down.
        if (pDisplay)
        {
            iTween.MoveTo(moon.gameObject, iTween.Hash("y", 6.5f, "easeType", "easeOutQuart", "time", 0.5f, "delay", 0.5f));
        }
    }

    public void startSnow()
    {
        snowParticuleSystem.gameObject.SetActive(true);   
    }

    public void stopSnow()
    {
        snowParticuleSystem.gameObject.SetActive(false);
    }
}
