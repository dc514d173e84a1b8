using System;
using System.Windows;
using System.Windows.Threading;
using TORMEREX.SerialInterface;

namespace DataDisplayApp
{
    public class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            Application.Current.DispatcherUnhandledException +=
                             new DispatcherUnhandledExceptionEventHandler(Current_DispatcherUnhandledException);

            AppDomain.CurrentDomain.UnhandledException +=
                             new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            base.OnStartup(e);
        }

        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = e.ExceptionObject as Exception;
            if (ex != null)
                Logger.Log(ex);
        }

        void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Logger.Log(e.Exception);
            if (e.Exception.Message.Contains("The device does not recognize the command"))
                e.Handled = true;
        }

        [STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static void Main()
        {
            var splash = new SplashScreen(@"resources/img_splash.png");
            splash.Show(true);

            var app = new DataDisplayApp.App();
            app.InitializeComponent();
            app.Run();

        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            this.StartupUri = new System.Uri("Main.xaml", System.UriKind.Relative);
        }
    }
}
