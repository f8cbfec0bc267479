/*
 * The result holder for a GTRun task. SetSucceeded or SetFailed marks it done, which ends GTRun's
 * tick loop and hands the task to the callbacks as an IGTTaskResult.
 */
using GameToolkit.Localization;

/// <summary>
/// A task run by GTRun; it ends once a result is set.
/// </summary>
public class GTTask<T> : IGTTaskResult<T>
{
    public LocalizedText Description { get; private set; }
    /// <summary>
    /// GTRun polls this each frame, and nothing resets it.
    /// </summary>
    public bool IsDone { get; private set; }
    public bool Succeeded { get; private set; }
    public T Value { get; private set; }
    public string FailMessage { get; private set; }
    public string FailDetails { get; private set; }

    public GTTask(LocalizedText description)
    {
        Description = description;
    }

    public void SetSucceeded(T value)
    {
        Value = value;
        Succeeded = true;
        IsDone = true;
    }

    /// <summary>
    /// After a failure, Succeeded stays false and Value keeps its default.
    /// </summary>
    public void SetFailed(string message, string details)
    {
        FailMessage = message;
        FailDetails = details;
        IsDone = true;
    }
}
