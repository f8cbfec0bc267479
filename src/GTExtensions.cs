using System.Text.RegularExpressions;

public static class GTExtensions
{
    /// <summary>
    /// Replaces each character other than a-z, A-Z, 0-9 and '_' with the replacement.
    /// </summary>
    public static string azAZ09_(this string text, string replacement)
    {
        return Regex.Replace(text, "[^a-zA-Z0-9_]", replacement);
    }

    public static T GetRandom<T>(this T[] array)
    {
        return array[UnityEngine.Random.Range(0, array.Length)];
    }
}
