/*
 * Shows statistics bound to App.Registry, replays the entry animation on every navigation to the
 * page, and clears the registry only after the user confirms with OK.
 */
using System.Windows;
using Microsoft.Phone.Controls;
using G2048Plus.Resources;
using G2048Plus.Game.Addons;

namespace G2048Plus.Pages
{
    public partial class StatPage : PhoneApplicationPage
    {
        public StatPage()
        {
            InitializeComponent();
            // Data bindings on this page resolve against App.Registry.
            DataContext = App.Registry;
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            LoadAnimation.Begin();
        }

        private void OnClearClick(object sender, RoutedEventArgs e)
        {
            GameSound.Play(Sounds.Tap);
            MessageBoxResult result = MessageBox.Show(AppResources.StatClearMess, AppResources.AppWarningTitle, MessageBoxButton.OKCancel);
            // Cancel leaves the statistics unchanged.
            if (result == MessageBoxResult.OK)
            {
                App.Registry.Clear();
            }
        }
    }
}
