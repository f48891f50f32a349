using System.Windows;
using System.Windows.Controls;

namespace Cutscene_Tracker
{
    /// <summary>
    /// Interaction logic for SplashWindow.xaml
    /// </summary>
    public partial class SplashWindow : Window
    {
        public SplashWindow()
        {           
            // Builds the XAML labels; the public label_update field is null until this runs.
            InitializeComponent();
        }
    }
}
