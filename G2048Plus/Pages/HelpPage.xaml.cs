/*
 * Help screen whose only behaviour is running its entry animation whenever the page is navigated
 * to.
 */
using System.Windows;
using System.Windows.Navigation;

namespace G2048Plus.Pages
{
    public partial class HelpPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        public HelpPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Выполняется при переходе на данную страницу.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // Runs after the base call on every navigation mode, including a return via Back.
            LoadAnimation.Begin();
        }
    }
}
