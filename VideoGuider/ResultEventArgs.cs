namespace VideoGuider
{
    using System;

    /// <summary>
    /// A check's result: "Seccess" or "Normal" when it passes, "Error" when it fails, "Exception"
    /// when the check itself throws.
    /// </summary>
    public class ResultEventArgs : EventArgs
    {
        public ResultEventArgs(string content)
        {
            this.Content = content;
        }

        public string Content { get; private set; }
    }
}
