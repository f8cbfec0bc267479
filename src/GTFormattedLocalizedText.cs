using GameToolkit.Localization;

/// <summary>
/// The text a LocalizedTextBehaviour shows: a localized text, with arguments when made by
/// LocalizedText.Format, or a plain string.
/// </summary>
public class GTFormattedLocalizedText
{
    private readonly LocalizedText text;
    private readonly object[] arguments;
    private readonly string plainText;

    public GTFormattedLocalizedText(LocalizedText text, params object[] arguments)
    {
        this.text = text;
        this.arguments = arguments;
    }

    private GTFormattedLocalizedText(string plainText)
    {
        this.plainText = plainText;
    }

    public static implicit operator GTFormattedLocalizedText(LocalizedText text)
    {
        return text == null ? null : new GTFormattedLocalizedText(text);
    }

    public static implicit operator GTFormattedLocalizedText(string plainText)
    {
        return plainText == null ? null : new GTFormattedLocalizedText(plainText);
    }

    public override string ToString()
    {
        return text == null ? plainText : string.Format(text.ToString(), arguments);
    }
}
