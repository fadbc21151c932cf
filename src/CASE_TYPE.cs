/// <summary>
/// How SetLocalizedText cases its string; ORIGINAL keeps it as written.
/// </summary>
public enum CASE_TYPE
{
    UPPER_FIRST,
    UPPER,
    LOWER,
    ORIGINAL
}
