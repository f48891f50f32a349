/*
 * Main shows a splash window, posts progress text through the MessageListener singleton, connects
 * to source control and syncs the cutscene files, and only then constructs App. App's constructor
 * merges a skin resource dictionary, sets MainWindow.xaml as the startup page and runs the
 * application loop. MessageListener keeps the latest status text in a dependency property and
 * pumps the dispatcher after each update, so UI bound to that text can repaint while Main's sync
 * work blocks the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace Cutscene_Tracker
{
    class App : Application
    {
        [STAThreadAttribute()]
        static void Main()
        {
            SplashScreen.Splash = new SplashWindow();
 
            SplashScreen.ShowSplash();
            MessageListener.Instance.ReceiveMessage(String.Format("Load module {0}", "....."));
            ScControl scMgr= new ScControl();
            scMgr.connect();
            MessageListener.Instance.ReceiveMessage(String.Format("Syncing Cut Data module {0}", "....."));
            scMgr.sync();
            App app = new App();
        }

        public App()
        {
            this.Resources.MergedDictionaries.Add(
            new ResourceDictionary() { Source = new Uri("Skins\\ExpressionDark.xaml", UriKind.Relative) }
            );
            this.StartupUri = new Uri(@"MainWindow.xaml", UriKind.Relative);
            // Run blocks until the application shuts down, so the `new App()` call in Main returns
            // only when the main window loop has ended.
            this.Run();
        
        }
    }
    public class MessageListener : DependencyObject
    {
        private MessageListener() { }

        private static MessageListener mInstance;

        public static MessageListener Instance
        {
            get
            {
                // The single instance is created on first access and reused by every later caller.
                if (mInstance == null)
                    mInstance = new MessageListener();
                return mInstance;
            }
        }

        public void ReceiveMessage(string message)
        {
            Message = message;
            System.Diagnostics.Debug.WriteLine(Message);
            // Pumping here lets pending dispatcher work, such as rendering a binding on Message,
            // run before the caller resumes its blocking work.
            DispatcherHelper.DoEvents();
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(string), typeof(MessageListener), new UIPropertyMetadata(null));
    }

    public static class DispatcherHelper
    {

        [System.Security.Permissions.SecurityPermission(
           System.Security.Permissions.SecurityAction.Demand, Flags =
           System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public static void DoEvents()
        {

            DispatcherFrame frame = new DispatcherFrame();
            // ExitFrames is queued at Background priority, below render and input, so PushFrame
            // first processes the higher-priority work already queued, then the callback clears
            // Continue and PushFrame returns.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrames), frame);
            // PushFrame throws InvalidOperationException when dispatcher processing is disabled or
            // the dispatcher is shutting down; in that case the call returns without pumping.
            try { Dispatcher.PushFrame(frame); }
            catch (InvalidOperationException) { }
        }

        private static object ExitFrames(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;
            return null;
        }
    }
}
