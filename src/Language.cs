using System.Collections.Generic;

/// <summary>
/// Phrase table of one language; a phrase with no entry is returned as it is.
/// </summary>
public class Language
{
    public Dictionary<string, string> strings = new Dictionary<string, string>();

    public string getString(string key)
    {
        string value;
        if (key != null && strings.TryGetValue(key, out value))
            return value;
        return key;
    }
}
