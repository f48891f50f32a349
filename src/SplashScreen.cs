using System.Windows.Controls;
using System.Windows.Data;

namespace Cutscene_Tracker
{
    /// <summary>
    /// Inside this namespace it takes the place of WPF's own SplashScreen.
    /// </summary>
    static class SplashScreen
    {
        private static SplashWindow m_Splash;
        public static SplashWindow Splash
        {
            get { return m_Splash; }
            set { m_Splash = value; }
        }

        /// <summary>
        /// Each message that MessageListener receives shows in the window's label_update.
        /// </summary>
        public static void ShowSplash()
        {
            m_Splash.label_update.SetBinding(Label.ContentProperty, new Binding("Message") { Source = MessageListener.Instance });
            m_Splash.Show();
        }
    }
}
