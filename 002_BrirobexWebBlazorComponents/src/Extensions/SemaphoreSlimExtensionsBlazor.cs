/*
 * Lets a SemaphoreSlim be awaited in a using statement: LockAsync waits for the semaphore and
 * yields a Disposable whose disposal releases it. AwaitableDisposable wraps the pending task so it
 * can be awaited directly or converted to a Task.
 */
namespace Brirobex.WebBlazor.Components.Extensions;

public static class SemaphoreSlimExtensionsBlazor
{
    public static AwaitableDisposable<IDisposable> LockAsync(this SemaphoreSlim semaphoreSlim)
    {
        return new AwaitableDisposable<IDisposable>(LockAsyncInternal(semaphoreSlim));
    }

    private static async Task<IDisposable> LockAsyncInternal(this SemaphoreSlim semaphoreSlim)
    {
        await semaphoreSlim.WaitAsync();
        return new Disposable(() => semaphoreSlim.Release());
    }
}

public readonly struct AwaitableDisposable<T> where T : IDisposable
{
    private readonly Task<T> _task;
    public AwaitableDisposable(Task<T> task) => this._task = task;
    public Task<T> AsTask() => this._task;
    public static implicit operator Task<T>(AwaitableDisposable<T> source) => source.AsTask();
    public System.Runtime.CompilerServices.TaskAwaiter<T> GetAwaiter() => this._task.GetAwaiter();

    public System.Runtime.CompilerServices.ConfiguredTaskAwaitable<T> ConfigureAwait(bool continueOnCapturedContext) =>
        this._task.ConfigureAwait(continueOnCapturedContext);
}
