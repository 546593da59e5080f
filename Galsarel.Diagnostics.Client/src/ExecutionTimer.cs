namespace Galsarel.Diagnostics.Client
{
    using System;
    using System.Diagnostics;
    using Galsarel.General.Resources;

    /// <summary>
    /// Represents a timer object that can be used to measure the execution time of code between a list of objects used in a
    /// using statement to determine code block scoping.
    /// </summary>
    public class ExecutionTimer : IDisposable
    {
        /// <summary>
        /// Starts timing at construction, so the measured span covers everything up to Dispose.
        /// </summary>
        private Stopwatch timer = new Stopwatch();
        
        /// <summary>
        /// Initializes the private instance variables.
        /// </summary>
        public ExecutionTimer()
        {
            timer.Start();
        }

        /// <summary>
        /// Stops the timer and logs the elapsed time as the add-in startup time gesture.
        /// </summary>
        public void Dispose()
        {
            timer.Stop();
            // The cast truncates to int, so spans beyond about 24.8 days would wrap to a negative
            // count.
            int elapsedMilliseconds = (int)timer.ElapsedMilliseconds;
            // The elapsed milliseconds become the counter in the gesture, e.g. 1234 ms gives
            // "Application/Outlook/AddInStartupTime01234".
            LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.ApplicationOutlookAddInStartupTimeX, elapsedMilliseconds));
        }
    }
}
