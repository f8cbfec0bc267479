using GameToolkit.Localization;

/// <summary>
/// What a finished task gives its callback.
/// </summary>
public interface IGTTaskResult<T>
{
    LocalizedText Description { get; }
    bool Succeeded { get; }
    T Value { get; }
    string FailMessage { get; }
    string FailDetails { get; }
}
