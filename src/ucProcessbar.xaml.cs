/*
 * User control that Start makes visible and Stop collapses, so while stopped it is hidden and
 * takes no layout space.
 */
namespace VideoGuard
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class ucProcessbar : UserControl
    {
        public ucProcessbar()
        {
            this.InitializeComponent();
        }

        public void Start()
        {
            this.Visibility = Visibility.Visible;
        }

        public void Stop()
        {
            this.Visibility = Visibility.Collapsed;
        }
    }
}
