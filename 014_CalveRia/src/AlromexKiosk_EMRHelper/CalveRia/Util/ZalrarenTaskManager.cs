/*
 * Runs queued tasks one after another on a background loop, so work handed to Set executes in
 * enqueue order instead of concurrently.
 */
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace CalveRia.Util
{
    // Task 가 동시에 호출되면 깨지는 경우가 발생하여 Queue 를 통해 순차적으로 실행하도록 함.
    public class ZalrarenTaskManager
    {
        public static ConcurrentQueue<Task> Tasks = new ConcurrentQueue<Task>();
        /// <summary>
        /// Becomes true on the first call to Set, which starts the RunQueue loop; nothing resets it
        /// afterwards.
        /// </summary>
        public static bool flag = false;

        public static void Set(Task t)
        {
            Tasks.Enqueue(t);
            if (!flag)
            {
                flag = true;
                Task.Run(() => RunQueue());
            }
        }

        private static void RunQueue()
        {
            while (true)
            {
                Task t;
                if (!Tasks.TryDequeue(out t))
                {
                    // An empty queue is checked again every 100 ms.
                    Thread.Sleep(100);
                }
                else
                {
                    // Tasks passed to Set must not already be started, because RunSynchronously
                    // throws for a task that is already running or finished.
                    t.RunSynchronously();
                }
            }
        }
    }
}
