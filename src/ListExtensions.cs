using System.Collections.Generic;

public static class ListExtensions
{
    /// <summary>
    /// Exchanges the two entries in place.
    /// </summary>
    public static void Swap<T>(this IList<T> list, int indexA, int indexB)
    {
        T entry = list[indexA];
        list[indexA] = list[indexB];
        list[indexB] = entry;
    }
}
