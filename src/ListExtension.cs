using System.Collections.Generic;

/// <summary>
/// Shuffles a list in place (Fisher-Yates) with UnityEngine.Random.
/// </summary>
public static class ListExtension
{
    public static void Shuffle<T>(this IList<T> pList)
    {
        for (int i = pList.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T lTmp = pList[i];
            pList[i] = pList[j];
            pList[j] = lTmp;
        }
    }
}
