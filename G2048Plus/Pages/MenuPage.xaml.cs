/*
 * Main menu. The page is bound to App.Registry, and on each arrival it decides whether to show the
 * continue button; on a fresh launch it also offers to mail any stored crash report. Menu buttons
 * route by their numeric Tag to the game, level, statistics and about pages. The small icons
 * toggle theme and sound in App.Registry or open help.
 */
using System;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Input;
using System.Windows.Controls;
using Microsoft.Phone.Tasks;
using G2048Plus.Game.System;
using G2048Plus.Game.Addons;
using G2048Plus.Resources;

namespace G2048Plus.Pages
{
    public partial class MenuPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        public MenuPage()
        {
            InitializeComponent();
            // Set once in the constructor, so every binding on the page reads settings and
            // statistics from App.Registry.
            DataContext = App.Registry;
        }

        /// <summary>
        /// Выполняется при переходе на данную страницу.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // On every arrival the continue button is shown only while App.Game holds a game.
            // GamePage clears App.Game when the player leaves a lost game with Back, so returning
            // that way hides the button.
            base.OnNavigatedTo(e);

            // обновляем видимость кнопки "продолжить игру"
            MenuB1.Visibility = (App.Game != null) ? Visibility.Visible : Visibility.Collapsed;

            // изначально загружаемся
            if (e.NavigationMode == NavigationMode.New)
            {                
                // отправка отчета о сбое
                string report = CrashReporter.GetReport();

                // A null report means none is stored. GamePage writes the report when its setup
                // fails. It is deleted before the prompt, so it is offered only once, even if the
                // player cancels.
                if (report != null)
                {   
                    // удаление отчета
                    CrashReporter.DeleteReport();

                    // запрос на отправку отчета
                    MessageBoxResult result = MessageBox.Show(AppResources.AppReportMessage, AppResources.AppWarningTitle, MessageBoxButton.OKCancel);

                    // отправка
                    if (result == MessageBoxResult.OK)
                    {
                        // The report text becomes the mail body, and the mail app opens so the
                        // player can review and send it.
                        EmailComposeTask task = new EmailComposeTask();
                        task.To = "reports@mail.example";
                        task.Subject = "<REPORT> 2048+ v1.4";
                        task.Body = report;
                        task.Show();
                    }
                }

                // загружаем анимированный фон
                LoadAnimation.Begin();
            }
            else
            {   // уже загружены
                // Back navigation and other modes that are not New use this shorter animation
                // instead of the full background load.
                FastLoadAnimation.Begin();
            }
        }

        /// <summary>
        /// Выполняется при нажатии на пункт в главном меню.
        /// </summary>
        private void OnMbClick(object sender, RoutedEventArgs e)
        {
            // звук
            GameSound.Play(Sounds.Tap);

            // определяем смысл нажатой кнопки
            try
            {
                // Tag 1 continues, 2 opens levels, 3 statistics and 4 about. A bad tag or sender
                // is swallowed by the empty catch, leaving only the tap sound.
                short tag = short.Parse((sender as Button).Tag.ToString());
                
                switch (tag)
                {
                    // The continue key in the query makes GamePage skip RemoveBackEntry, so this
                    // menu stays on the back stack beneath the resumed game.
                    case 1:
                        {
                            // отображаем продолжение игры
                            NavigationService.Navigate(new Uri("/Pages/GamePage.xaml?continue", UriKind.Relative));
                            break;
                        }
                    case 2:
                        {
                            // отображаем выбор уровня игры
                            NavigationService.Navigate(new Uri("/Pages/LevelsPage.xaml", UriKind.Relative));
                            break;
                        }
                    case 3:
                        {
                            // отображаем страницу статистики
                            NavigationService.Navigate(new Uri("/Pages/StatPage.xaml", UriKind.Relative));
                            break;
                        }
                    case 4:
                        {
                            // отображаем страницу "о программе"
                            NavigationService.Navigate(new Uri("/Pages/AboutPage.xaml", UriKind.Relative));
                            break;
                        }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Выполняется по нажатию кнопки выбора темы.
        /// </summary>
        private void OnThemeTap(object sender, GestureEventArgs e)
        {
            GameSound.Play(Sounds.Tap);

            // The stored flag is flipped first, and the matching theme is then applied from its
            // new value.
            App.Registry.DarkTheme = !App.Registry.DarkTheme;

            if (App.Registry.DarkTheme)
                GameTheme.SetDark();
            else
                GameTheme.SetLight();
        }
        private void OnSoundTap(object sender, GestureEventArgs e)
        {
            // The setting changes before the tap sound is requested, so the tap follows the new
            // setting.
            App.Registry.Sound = !App.Registry.Sound;
            GameSound.Play(Sounds.Tap);
        }
        private void OnHelpTap(object sender, GestureEventArgs e)
        {
            GameSound.Play(Sounds.Tap);
            NavigationService.Navigate(new Uri("/Pages/HelpPage.xaml", UriKind.Relative));
        }
    }
}
