using System.Windows.Controls;

namespace ActiveAreaCalibrator.View
{
    /// <summary>
    ///     Interaction logic for MainControlView.xaml
    /// </summary>
    public partial class MainControlView : UserControl
    {
        public MainControlView()
        {
            InitializeComponent();
        }
    }
}
