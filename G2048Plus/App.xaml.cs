/*
 * Sets up the application: a static constructor creates the shared GameRegistry, and the instance
 * constructor builds the phone frame, applies language and flow direction, and switches to the
 * dark theme when the registry asks for it. The shared GameEngine in Game is loaded on launch and
 * on reactivation after tombstoning. It is saved together with the registry on deactivation and
 * closing. Navigation handlers attach the frame as root visual on its first navigation and clear
 * the back stack after a reset.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using G2048Plus.Resources;
using G2048Plus.Game;
using G2048Plus.Game.System;

namespace G2048Plus
{
    public partial class App : Application
    {
        public static PhoneApplicationFrame RootFrame { get; private set; }
        public static GameRegistry Registry { get; set; }
        public static GameEngine Game { get; set; }

        /// <summary>
        /// Runs before the instance constructor, so Registry already exists when the constructor
        /// checks DarkTheme and when any lifecycle handler saves it.
        /// </summary>
        static App()
        {
            Registry = new GameRegistry();
        }

        public App()
        {
            UnhandledException += Application_UnhandledException;
            InitializeComponent();
            InitializePhoneApplication();
            InitializeLanguage();
            if (Debugger.IsAttached)
            {
                Current.Host.Settings.EnableFrameRateCounter = true;
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
            if (Registry.DarkTheme) G2048Plus.Game.Addons.GameTheme.SetDark();
        }

        private void Application_Launching(object sender, LaunchingEventArgs e)
		{
            Game = GameEngine.Load();
            // If the current save format yields nothing, the older format is tried; Game stays
            // null if both return null.
            if (Game == null) Game = GameEngine.LoadOld();
        }

        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            // A preserved instance still holds Game in memory, so only a tombstoned one reloads it
            // from storage.
            if (!e.IsApplicationInstancePreserved) {
                Game = GameEngine.Load();
            }
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            GameEngine.Save(Game);
            Registry.Save();
        }

        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            GameEngine.Save(Game);
            Registry.Save();
        }

        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
                Debugger.Break();
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // The report is written and the registry saved so settings outlast the crash; game
            // state is not saved on this path.
            CrashReporter.SaveReport(e.ExceptionObject, null);
            Registry.Save();
            if (Debugger.IsAttached)
                Debugger.Break();
        }

        #region Phone application initialization

        private bool phoneApplicationInitialized = false;

        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;
            RootFrame.Navigated += CheckForResetNavigation;
            phoneApplicationInitialized = true;
        }

        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Setting RootVisual on the first completed navigation keeps the splash screen up
            // until a page is ready; the handler then removes itself so this runs once.
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        private void CheckForResetNavigation(object sender, NavigationEventArgs e)
        {
            // A reset navigation arms a one-shot handler that inspects the navigation following
            // it.
            if (e.NavigationMode == NavigationMode.Reset)
                RootFrame.Navigated += ClearBackStackAfterReset;
        }

        private void ClearBackStackAfterReset(object sender, NavigationEventArgs e)
        {
            RootFrame.Navigated -= ClearBackStackAfterReset;
            // Only a new or refreshed page after a reset clears history; any other mode leaves the
            // back stack as it is.
            if (e.NavigationMode != NavigationMode.New && e.NavigationMode != NavigationMode.Refresh)
                return;

            // RemoveBackEntry returns null once the stack is empty, which ends the loop.
            while (RootFrame.RemoveBackEntry() != null)
            {

            }
        }
        #endregion

        private void InitializeLanguage()
        {
            try
            {
                RootFrame.Language = XmlLanguage.GetLanguage(AppResources.ResourceLanguage);
                FlowDirection flow = (FlowDirection)Enum.Parse(typeof(FlowDirection), AppResources.ResourceFlowDirection);
                RootFrame.FlowDirection = flow;
            }
            catch
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
                // Rethrowing after the debugger break makes a bad language or flow direction
                // resource fail startup instead of being ignored.
                throw;
            }
        }
    }
}
