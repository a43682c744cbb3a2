/*
 * Animates a gauge that fills and then drains. During the fill, Update widens the whole object by
 * one unit of x scale per frame until the current value reaches the target, and then clears the
 * init flag. addDamage only lowers the target. Update then steps the current value down by one per
 * frame and scales the inner bar to current over maximum.
 */
using System;
using UnityEngine;
using SimpleJSON;
using System.Xml.Serialization;

public class AdventurerGauge : MonoBehaviour  {

	private int currentValue = 10;
	private int maxValue = 10;

	public SpriteRenderer barCurrent;
	public SpriteRenderer gaugeBg;

	private int targetValue;
	private int incrementSpeed = 1;

    private bool isDuringInit;

    public void init(int pMinValue, int pMaxValue)
    {
        // For example, init(5, 20) gives a maximum of 25, so the fill takes 25 frames and ends at
        // an x scale of 25.
        maxValue = pMinValue + pMaxValue;
        currentValue = 0;
        targetValue = maxValue;
        isDuringInit = true;
    }

    private void testDamage()
    {
        addDamage((short)UnityEngine.Random.Range(0, 50));
    }

    public void addDamage(short pDamage)
    {
        targetValue -= pDamage;
        iTween.PunchScale(gameObject, iTween.Hash("y", 0.5f, "time", 0.3f));
    }

    public bool isAlive()
    {
        // Reads the target rather than the displayed value, so it turns false as soon as damage
        // lands, before the bar has finished draining.
        return (targetValue > 0);
    }

	void Update () {
		if (targetValue > currentValue && isDuringInit) {
			currentValue += incrementSpeed;

			transform.localScale = new Vector3 (currentValue, 1,1);
			barCurrent.transform.localScale = new Vector3 (1, 1,1);
		}
		else if (targetValue < currentValue) {
			currentValue -= incrementSpeed;
            // Damage can push the target below zero; the value keeps falling, but the bar stops
            // shrinking at zero.
            if(currentValue >= 0)
            {
			    barCurrent.transform.localScale = new Vector3 ((float)currentValue/(float)maxValue, 1,1);
            }
		}
        else if ((targetValue == currentValue) && isDuringInit)
        {
            isDuringInit = false;
        }
	}

    public bool IsDuringInit()
    {
        return isDuringInit;
    }
}
