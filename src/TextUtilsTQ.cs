using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Text helpers: reads the data tables of Resources and wraps texts for the TextMeshes.
/// </summary>
public static class TextUtilsTQ
{
	/// <summary>
	/// A table line starting with this marker is a comment and is skipped, as blank lines are.
	/// </summary>
	private const string TABLE_COMMENT = "#";

	/// <summary>
	/// A width unit of formatString: an average character is 5 units wide, so a width of 150 holds
	/// 30 characters on a line.
	/// </summary>
	private const int CHARACTER_WIDTH = 5;

	/// <summary>
	/// Reads the text table pName of Resources: one row a line, cells split on commas. The key is
	/// the first cell and the row keeps it at index 0; empty cells are kept. Rows are added in file
	/// order, and the readers rely on that order.
	/// </summary>
	public static Dictionary<string, string[]> getDataFromTable(string pName)
	{
		Dictionary<string, string[]> lTable = new Dictionary<string, string[]>();
		TextAsset lAsset = Resources.Load(pName, typeof(TextAsset)) as TextAsset;
		string[] lLines = lAsset.text.Split('\n');
		foreach (string lLine in lLines)
		{
			string lRow = lLine.TrimEnd('\r');
			if (lRow.Trim() == string.Empty || lRow.StartsWith(TABLE_COMMENT))
			{
				continue;
			}
			string[] lCells = lRow.Split(',');
			lTable.Add(lCells[0], lCells);
		}
		return lTable;
	}

	/// <summary>
	/// Breaks pText into lines at spaces so that a line holds at most pWidth / CHARACTER_WIDTH
	/// characters; a longer word stays whole on its own line. Line breaks already in the text are
	/// kept. No break is added once the text has pMaxLines lines: the rest stays on the last line.
	/// </summary>
	public static string formatString(string pText, int pWidth, int pMaxLines)
	{
		int lMaxChars = pWidth / CHARACTER_WIDTH;
		StringBuilder lResult = new StringBuilder();
		int lNbLines = 1;
		string[] lParagraphs = pText.Split('\n');
		for (int i = 0; i < lParagraphs.Length; i++)
		{
			if (i > 0)
			{
				lResult.Append('\n');
				lNbLines++;
			}
			int lLineLength = 0;
			string[] lWords = lParagraphs[i].Split(' ');
			for (int j = 0; j < lWords.Length; j++)
			{
				if (j > 0)
				{
					if (lLineLength + 1 + lWords[j].Length > lMaxChars && lLineLength > 0 && lNbLines < pMaxLines)
					{
						lResult.Append('\n');
						lNbLines++;
						lLineLength = 0;
					}
					else
					{
						lResult.Append(' ');
						lLineLength++;
					}
				}
				lResult.Append(lWords[j]);
				lLineLength += lWords[j].Length;
			}
		}
		return lResult.ToString();
	}

	/// <summary>
	/// Number of lines of pText: its line breaks plus one.
	/// </summary>
	public static int countLines(string pText)
	{
		int lNbLines = 1;
		foreach (char c in pText)
		{
			if (c == '\n')
			{
				lNbLines++;
			}
		}
		return lNbLines;
	}

	/// <summary>
	/// The pSize low bits of pValue, highest bit first: 5 in size 7 gives 0000101. Reversed, index i
	/// is bit i (2^i), the bit that Blacksmith.unlockRecipePart sets for part i.
	/// </summary>
	public static bool[] getBoolArrayFromInt(int pValue, int pSize)
	{
		bool[] lBits = new bool[pSize];
		for (int i = 0; i < pSize; i++)
		{
			lBits[pSize - 1 - i] = ((pValue >> i) & 1) == 1;
		}
		return lBits;
	}
}
