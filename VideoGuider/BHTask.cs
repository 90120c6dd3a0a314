/*
 * Subclasses supply a boolean Check and the word reported when it passes. Run turns the outcome
 * into that word, "Error" or "Exception" and raises ReceivedInfo once, synchronously on the
 * calling thread, so handlers must be attached before Run.
 */
namespace VideoGuider
{
    using System;

    /// <summary>
    /// Runs one check and raises ReceivedInfo once with its result.
    /// </summary>
    public abstract class BHTask : IBHTask
    {
        private string passed;

        protected BHTask(string passed)
        {
            this.passed = passed;
        }

        public event EventHandler<ResultEventArgs> ReceivedInfo;

        public void Run()
        {
            string content;
            try
            {
                content = this.Check() ? this.passed : "Error";
            }
            catch (Exception)
            {
                content = "Exception";
            }
            // With no handler attached, the result is simply dropped.
            this.ReceivedInfo?.Invoke(this, new ResultEventArgs(content));
        }

        protected abstract bool Check();
    }
}
