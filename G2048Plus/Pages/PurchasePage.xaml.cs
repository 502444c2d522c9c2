/*
 * Purchase screen for a paid mode. The product query value picks the title, description and image
 * shown, and the buy button asks the store for a purchase.
 */
using System;
using System.Windows;
using System.Windows.Navigation;
using Windows.ApplicationModel.Store;
using G2048Plus.Resources;

namespace G2048Plus.Pages
{
    public partial class PurchasePage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        /// <summary>
        /// Holds the product query value. It only chooses the text shown, since BuyClick always
        /// requests ExtraModes.
        /// </summary>
        private string ProductID { get; set; }

        public PurchasePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Выполняется при переходе на данную страницу.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // проверяем подключение данных
            if (e.NavigationMode == NavigationMode.Back || !NavigationContext.QueryString.ContainsKey("product"))
            {
                // Arriving by Back or without a product parameter leaves the page at once, before
                // anything is read or animated.
                NavigationService.GoBack();
                return;
            }

            // сохраняем ID товара
            ProductID = NavigationContext.QueryString["product"];

            // меняем отображаемый текст
            switch (ProductID)
            {
                case "ModeSix": 
                    // Swaps the image to the six-tile mode. For ModeX, both images keep the
                    // visibility set in the markup.
                    xModeX.Visibility = Visibility.Collapsed;
                    xModeSix.Visibility = Visibility.Visible;
                    Description.Text = AppResources.ModeSixDescription;
                    Title.Text = AppResources.ModeSixUp;
                    break;

                case "ModeX":
                    Description.Text = AppResources.ModeXDescription;
                    Title.Text = AppResources.ModeXUp; 
                    break;

                // Any other product value also returns before the load animation starts.
                default: NavigationService.GoBack(); 
                    return;
            }

            // анимируем
            LoadAnimation.Begin();
        }

        /// <summary>
        /// Выполняется при нажатии на кнопку совершения покупки.
        /// </summary>
        private async void BuyClick(object sender, RoutedEventArgs e)
        {
            // покупаем все одним махом
            try { await CurrentApp.RequestProductPurchaseAsync("ExtraModes", false); }
            catch { }
        }
    }
}
