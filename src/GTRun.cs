using System;
using System.Collections;
using GameToolkit.Localization;

/// <summary>
/// Runs tasks and deferred actions on the frame loop; it needs no scene object.
/// </summary>
public class GTRun : GTSingletonBehaviour<GTRun>
{
    protected override void OnSingletonInitialize()
    {
    }

    /// <summary>
    /// Ticks the task each frame, starting next frame, with the count of earlier ticks, until it has a
    /// result; then onDone gets the result and onEnd runs. An exception in a tick fails the task.
    /// </summary>
    public static GTTask<T> AddTask<T>(LocalizedText description, Action<GTTask<T>, int> tick, Action<GTTask<T>> onEnd, Action<IGTTaskResult<T>> onDone)
    {
        var task = new GTTask<T>(description);
        I.StartCoroutine(RunTask(task, tick, onEnd, onDone));
        return task;
    }

    private static IEnumerator RunTask<T>(GTTask<T> task, Action<GTTask<T>, int> tick, Action<GTTask<T>> onEnd, Action<IGTTaskResult<T>> onDone)
    {
        for (int ticks = 0; !task.IsDone; ticks++)
        {
            yield return null;
            try
            {
                tick(task, ticks);
            }
            catch (Exception e)
            {
                task.SetFailed(e.Message, e.ToString());
            }
        }
        onDone?.Invoke(task);
        onEnd?.Invoke(task);
    }

    public static void NextFrame(Action action)
    {
        I.StartCoroutine(RunNextFrame(action));
    }

    private static IEnumerator RunNextFrame(Action action)
    {
        yield return null;
        action();
    }
}
