/// <summary>
/// Masks integers with a reversible XOR, so De undoes En because both apply the same constant, and
/// formats a string by putting a dot before each three-character group counted from the end.
/// </summary>
public static class Hash
{
    public static int En(int value)
    {
        return (value ^ 2702);
    }

    public static int De(int value)
    {
        return (value ^ 2702);
    }

    public static string Convert(string value)
    {
        // For "1234567", groupCount is 2 and headLength is 1, giving "1.234.567"; the head keeps
        // at least one character, and an empty string gives zero groups and returns empty.
        int groupCount = (value.Length - 1) / 3;
        int headLength = value.Length - groupCount * 3;
        string str = string.Empty;

        for (int index = groupCount - 1; index >= 0; --index)
        {
            str = value[index * 3 + 2 + headLength] + str;
            str = value[index * 3 + 1 + headLength] + str;
            str = value[index * 3 + 0 + headLength] + str;
            str = "." + str;
        }
        
        for (int index = headLength - 1; index >= 0; --index)
            str = value[index] + str;
        return str;
    }
}
