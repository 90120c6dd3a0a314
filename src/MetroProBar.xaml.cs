/*
 * User control whose constructor only loads its XAML-defined content.
 */
namespace VideoGuard
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class MetroProBar : UserControl
    {
        public MetroProBar()
        {
            this.InitializeComponent();
        }
    }
}
