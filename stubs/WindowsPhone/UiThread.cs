// Windows Phone 运行时的替身：手机的 UI 线程。排队 Post，计数未完成的操作（WebClient 的异步调用），在调用线程上运行队列直到空闲
using System.Collections.Generic;
using System.Threading;

namespace System.Windows
{
    public class UiThread : SynchronizationContext
    {
        readonly Queue<(SendOrPostCallback, object)> queue = new Queue<(SendOrPostCallback, object)>();
        int pending;

        public static UiThread Install()
        {
            UiThread thread = new UiThread();
            SetSynchronizationContext(thread);
            return thread;
        }

        /// <summary>
        /// Queued callbacks run only while RunUntilIdle is being called, unlike the phone's UI
        /// thread, which runs them as soon as it is free.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state)
        {
            lock (queue)
            {
                queue.Enqueue((d, state));
                Monitor.Pulse(queue);
            }
        }

        // 逸出的异常交给 Application.UnhandledException，Handled 仍为 false 时继续抛出
        public override void Send(SendOrPostCallback d, object state)
        {
            try
            {
                d(state);
            }
            catch (Exception exception)
            {
                if (!Application.Current.Handle(exception))
                {
                    throw;
                }
            }
        }

        public override void OperationStarted()
        {
            lock (queue)
            {
                pending++;
            }
        }

        public override void OperationCompleted()
        {
            lock (queue)
            {
                pending--;
                Monitor.Pulse(queue);
            }
        }

        public void RunUntilIdle()
        {
            while (true)
            {
                (SendOrPostCallback d, object state) next;
                lock (queue)
                {
                    while (queue.Count == 0)
                    {
                        if (pending == 0)
                        {
                            return;
                        }
                        Monitor.Wait(queue);
                    }
                    next = queue.Dequeue();
                }
                Send(next.d, next.state);
            }
        }
    }
}
