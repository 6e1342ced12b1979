using System;
using System.Threading;
using System.Windows.Threading;

namespace Codify.Utils
{
    public static class WPFControlThreadingExtensions
    {
        public static void InvokeIfRequired(this Dispatcher disp, Action dotIt, DispatcherPriority priority)
        {
            // Off the dispatcher thread, Invoke blocks the caller until dotIt has run at the given
            // priority; on it, dotIt runs at once and priority is not used.
            if (disp.Thread != Thread.CurrentThread)
            {
                disp.Invoke(priority, dotIt);
            }
            else
            {
                dotIt();
            }
        }
    }
}
