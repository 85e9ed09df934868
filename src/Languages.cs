/// <summary>
/// The order fixes each LanguageTexts array index: TR 0 through EN 3.
/// </summary>
public enum Languages
{
    TR,
    PT,
    KR,
    EN
}
