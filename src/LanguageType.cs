/// <summary>
/// ToString() names the language's LanguageData column, and Chinese must be 0. The other names
/// share a value with Chinese or English; the first name declared for a value is its ToString().
/// </summary>
public enum LanguageType
{
    Chinese,
    English,
    ChinaSimple = Chinese,
    ChineseSimplified = Chinese,
    CN = Chinese,
    ch = Chinese,
    EN = English
}
