/*
 * Code-behind for an information page. Each time the page is navigated to, it starts the
 * LoadAnimation storyboard. Each of its two buttons plays a tap sound first. One then opens the
 * phone's email composer, filled in with a recipient and subject, and the other opens the store
 * review page for the app.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using G2048Plus.Game.Addons;

namespace G2048Plus.Pages
{
    public partial class AboutPage : PhoneApplicationPage
    {
        public AboutPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            LoadAnimation.Begin();
        }

        private void OnFeedbackClick(object sender, RoutedEventArgs e)
        {
            GameSound.Play(Sounds.Tap);
            var EmailTask = new EmailComposeTask();
            EmailTask.To = "feedback@mail.example";
            EmailTask.Subject = "2048+ v1.4";
            EmailTask.Show();
        }

        private void OnRateClick(object sender, RoutedEventArgs e)
        {
            GameSound.Play(Sounds.Tap);
            var ReviewTask = new MarketplaceReviewTask();
            ReviewTask.Show();
        }
    }
}
