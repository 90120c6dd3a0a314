namespace VideoGuider
{
    using Microsoft.Win32;

    /// <summary>
    /// Graphics driver: the first display adapter has a vendor's driver, not Microsoft's Basic
    /// Display Adapter.
    /// </summary>
    public class Task5 : BHTask
    {
        public Task5() : base("Normal")
        {
        }

        protected override bool Check()
        {
            string provider = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class\{4d36e968-e325-11ce-bfc1-08002be10318}\0000", "ProviderName", null) as string;
            return provider != null && provider != "Microsoft";
        }
    }
}
