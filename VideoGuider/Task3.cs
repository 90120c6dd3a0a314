namespace VideoGuider
{
    using Microsoft.Win32;
    using System.IO;

    /// <summary>
    /// Service: the booth software's service names a program file that exists.
    /// </summary>
    public class Task3 : BHTask
    {
        public Task3() : base("Normal")
        {
        }

        protected override bool Check()
        {
            string path = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\VideoGuider", "ImagePath", null) as string;
            return path != null && File.Exists(path.Trim('"'));
        }
    }
}
