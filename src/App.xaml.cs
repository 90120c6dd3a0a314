/*
 * Application class whose empty constructor adds nothing to Application's default startup.
 */
namespace VideoGuard
{
    using System.Windows;

    public partial class App : Application
    {
        public App()
        {
        }
    }
}
