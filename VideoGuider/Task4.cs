namespace VideoGuider
{
    using Microsoft.Win32;
    using System;

    /// <summary>
    /// Decoder: the camera's MJPG stream goes to Windows' own MJPEG Decompressor, not to another
    /// decoder.
    /// </summary>
    public class Task4 : BHTask
    {
        public Task4() : base("Normal")
        {
        }

        protected override bool Check()
        {
            object decoder = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\DirectShow\Preferred", "{47504A4D-0000-0010-8000-00AA00389B71}", null);
            return decoder == null || string.Equals(decoder as string, "{301056D0-6DFF-11D2-9EEB-006008039E37}", StringComparison.OrdinalIgnoreCase);
        }
    }
}
