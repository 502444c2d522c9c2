/*
 * Turns a tap on a level button into a new game. The button's Tag picks a mode: free modes put a
 * fresh GameEngine in App.Game and open the game page at once, while the two paid modes first
 * check the store licences and open the purchase page when none is active. GamePage reads the mode
 * from App.Game in its constructor, so the engine has to be set before navigating.
 */
using System;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Controls;
using G2048Plus.Game;
using G2048Plus.Game.Addons;
using Windows.ApplicationModel.Store;

namespace G2048Plus.Pages
{
    public partial class LevelsPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        public LevelsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Выполняется при переходе на данную страницу.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            LoadAnimation.Begin();
        }

        /// <summary>
        /// Выполняется при нажатии на уровень сложности.
        /// </summary>
        private void OnLevelClick(object sender, RoutedEventArgs e)
        {
            // звук
            GameSound.Play(Sounds.Tap);

            // определяем смысл нажатой кнопки
            try
            {
                // Tag holds a number from 1 to 5 as text. A missing tag, a sender that is not a
                // Button, or non-numeric text throws, and the empty catch swallows it, so the tap
                // only plays the sound.
                short tag = short.Parse((sender as Button).Tag.ToString());

                // Tags 1–3 map to free modes and 4–5 to paid ones; any other number matches no
                // case and nothing happens.
                switch (tag)
                {
                    case 1: { RunFreeMode(GameMode.Classic); break; }
                    case 2: { RunFreeMode(GameMode.Practice); break; }
                    case 3: { RunFreeMode(GameMode.Five); break; }
                    case 4: { RunPaidMode(GameMode.Six); break; }
                    case 5: { RunPaidMode(GameMode.X); break; }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Запускает игру от одного уровня сложности (бесплатные).
        /// </summary>
        private void RunFreeMode(GameMode Mode)
        {
            // Each case builds a fresh engine with false as its second argument. Any other mode
            // leaves App.Game unchanged, yet the game page still opens.
            switch (Mode)
            {
                case GameMode.Classic:
                    App.Game = new GameEngine(GameMode.Classic, false);
                    break;
                case GameMode.Practice:
                    App.Game = new GameEngine(GameMode.Practice, false);
                    break;
                case GameMode.Five:
                    App.Game = new GameEngine(GameMode.Five, false);
                    break;
            }

            NavigationService.Navigate(new Uri("/Pages/GamePage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Запускает игру от одного уровня сложности (платные).
        /// </summary>
        private void RunPaidMode(GameMode Mode)
        {
            LicenseInformation License = CurrentApp.LicenseInformation;
            // Any one of the three store licences unlocks both paid modes; for example, owning
            // only ModeSix also lets mode X start.
            bool Licence = License.ProductLicenses["ExtraModes"].IsActive || 
                           License.ProductLicenses["ModeSix"].IsActive || 
                           License.ProductLicenses["ModeX"].IsActive;

            switch (Mode)
            {
                case GameMode.Six:
                    if (!Licence)
                    {
                        // The query value names the product so PurchasePage can choose its text.
                        // The break skips creating a game.
                        NavigationService.Navigate(new Uri("/Pages/PurchasePage.xaml?product=ModeSix", UriKind.Relative));                        
                        break;
                    }

                    App.Game = new GameEngine(GameMode.Six, false);
                    NavigationService.Navigate(new Uri("/Pages/GamePage.xaml", UriKind.Relative));
                    break;

                case GameMode.X:
                    if (!Licence)
                    {
                        NavigationService.Navigate(new Uri("/Pages/PurchasePage.xaml?product=ModeX", UriKind.Relative));
                        break;
                    }

                    App.Game = new GameEngine(GameMode.X, false);
                    NavigationService.Navigate(new Uri("/Pages/GamePage.xaml", UriKind.Relative));
                    break;
            }

        }
    }
}
