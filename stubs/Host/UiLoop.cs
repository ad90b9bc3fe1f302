// Part of the phone stand-in: the app's one UI thread, as a SynchronizationContext loop. The
// thread that runs the loop is the UI thread; async void handlers count as outstanding work
// until they end, so the loop knows when the app is idle.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace MelbeRel.Host
{
    public class UiLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
        int _outstanding;

        public Thread Thread { get; private set; } = Thread.CurrentThread;

        /// <summary>Called with each exception that escapes the app's code.</summary>
        public Action<Exception> OnError { get; set; } = exception => throw exception;

        public override void Post(SendOrPostCallback callback, object state) => _queue.Add((callback, state));

        public override void Send(SendOrPostCallback callback, object state)
        {
            if (Thread.CurrentThread == Thread)
                callback(state);
            else
            {
                using var done = new ManualResetEventSlim();
                Post(s => { try { callback(s); } finally { done.Set(); } }, state);
                done.Wait();
            }
        }

        public override void OperationStarted() => Interlocked.Increment(ref _outstanding);

        public override void OperationCompleted() => Interlocked.Decrement(ref _outstanding);

        /// <summary>
        /// Runs work on this thread, which becomes the UI thread, until nothing is queued and no
        /// async handler is still running, or until <paramref name="isWaiting"/> says the app waits
        /// for the user (an open alert). Gives up after <paramref name="timeout"/>.
        /// </summary>
        public void RunUntilIdle(Func<bool> isWaiting, TimeSpan timeout)
        {
            var deadline = DateTime.UtcNow + timeout;
            AsUiThread(() =>
            {
                while (true)
                {
                    if (_queue.TryTake(out var item))
                        Run(item);
                    else if (Volatile.Read(ref _outstanding) <= 0 || isWaiting())
                        return;
                    else if (DateTime.UtcNow > deadline)
                        throw new TimeoutException("The app did not become idle.");
                    else if (_queue.TryTake(out item, 20))
                        Run(item);
                }
            });
        }

        /// <summary>
        /// Runs queued work, such as the app's timers, until <paramref name="stop"/> says so: the
        /// UI thread while the phone waits for the user.
        /// </summary>
        public void RunUntil(Func<bool> stop) => AsUiThread(() =>
        {
            while (!stop())
                if (_queue.TryTake(out var item, 50))
                    Run(item);
        });

        void AsUiThread(Action work)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            Thread = Thread.CurrentThread;
            try
            {
                work();
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }

        void Run((SendOrPostCallback Callback, object State) item)
        {
            try
            {
                item.Callback(item.State);
            }
            catch (Exception exception)
            {
                OnError(exception);
            }
        }
    }
}
