namespace VideoGuider
{
    using Microsoft.Win32;

    /// <summary>
    /// Config and version: the booth software is installed and has the version this tool records.
    /// </summary>
    public class Task2 : BHTask
    {
        public Task2() : base("Normal")
        {
        }

        protected override bool Check()
        {
            object installed = Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\ALRAVO\VideoGuider", "Version", null);
            return installed != null && installed.Equals(Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\ALRAVO\VideoGuard", "Version", null));
        }
    }
}
