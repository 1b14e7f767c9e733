/// <summary>
/// ToString() names the language's LanguageData column, and Chinese must be 0.
/// </summary>
public enum LanguageType
{
    Chinese,
    English
}
