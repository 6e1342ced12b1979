using System;
using System.Threading;
using System.Windows.Threading;

namespace Codify.Utils
{
    public static class WPFControlThreadingExtensions
    {
        public static void InvokeIfRequired(this Dispatcher disp, Action action, DispatcherPriority priority)
        {
            // Off the dispatcher thread, Invoke blocks the caller until action has run at the given
            // priority; on it, action runs at once and priority is not used.
            if (disp.Thread != Thread.CurrentThread)
            {
                disp.Invoke(priority, action);
            }
            else
            {
                action();
            }
        }
    }
}
