using UnityEngine;

/// <summary>
/// Shows a number in the TextMesh beside it; setText counts the shown number up or down to the
/// value over a few frames, setTextDirect shows it at once.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class IncrementalText : MonoBehaviour {

	private int value;
	private int shownValue;

	// Read when used: other scripts may set the value from their own Awake, before this one's.
	private TextMesh textMesh { get { return GetComponent<TextMesh>(); } }

	// Each frame covers a fifth of the gap, at least 1
	void Update () {
		if(shownValue != value)
		{
			int lStep = (value - shownValue) / 5;
			if(lStep == 0)
				lStep = value > shownValue ? 1 : -1;
			shownValue += lStep;
			textMesh.text = shownValue.ToString();
		}
	}

	public void setText(int pValue)
	{
		value = pValue;
	}

	public void setTextDirect(int pValue)
	{
		value = pValue;
		shownValue = pValue;
		textMesh.text = pValue.ToString();
	}

	public int getValue()
	{
		return value;
	}

	public bool isSuperiorToZero()
	{
		return value > 0;
	}
}
