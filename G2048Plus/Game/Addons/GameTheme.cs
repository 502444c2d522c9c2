/*
 * Switches the game between light and dark palettes by rewriting the Color of shared
 * SolidColorBrush resources in the application dictionary. Because elements reference these same
 * brush objects, every control using them repaints without being touched. Each method sets all
 * eight brushes, so switching back and forth leaves no colour from the other theme behind. The App
 * constructor calls SetDark at startup when the registry's dark theme setting is on.
 */
using System.Windows.Media;
using System.Windows;

namespace G2048Plus.Game.Addons
{
    public static class GameTheme
    {
        /// <summary>
        /// Color.FromArgb takes alpha first; the light block brush uses alpha 53, so blocks are a
        /// translucent tint over the background, while the dark block brush is opaque.
        /// </summary>
        public static void SetLight()
        {
            ((SolidColorBrush)Application.Current.Resources["GameBackgroundBrush"]).Color = Color.FromArgb(255, 250, 248, 239);
            ((SolidColorBrush)Application.Current.Resources["GameForegroundBrush"]).Color = Color.FromArgb(255, 119, 110, 101);
            ((SolidColorBrush)Application.Current.Resources["GameBackgroundButtonBrush"]).Color = Color.FromArgb(255, 119, 110, 101);
            ((SolidColorBrush)Application.Current.Resources["GamePressedButtonBrush"]).Color = Color.FromArgb(255, 71, 64, 58);
            ((SolidColorBrush)Application.Current.Resources["GameForegroundButtonBrush"]).Color = Color.FromArgb(255, 255, 255, 255);
            ((SolidColorBrush)Application.Current.Resources["GameLightBrush"]).Color = Color.FromArgb(255, 215, 211, 195);
            ((SolidColorBrush)Application.Current.Resources["GameDarkBrush"]).Color = Color.FromArgb(255, 71, 64, 58);
            ((SolidColorBrush)Application.Current.Resources["GameBlockBrush"]).Color = Color.FromArgb(53, 215, 211, 195);
        }

        /// <summary>
        /// Each key must already exist as a SolidColorBrush in application resources, or the lookup
        /// or cast throws.
        /// </summary>
        public static void SetDark()
        {
            ((SolidColorBrush)Application.Current.Resources["GameBackgroundBrush"]).Color = Color.FromArgb(255, 0, 0, 0);
            ((SolidColorBrush)Application.Current.Resources["GameForegroundBrush"]).Color = Color.FromArgb(255, 225, 225, 225);
            ((SolidColorBrush)Application.Current.Resources["GameBackgroundButtonBrush"]).Color = Color.FromArgb(255, 50, 50, 50);
            ((SolidColorBrush)Application.Current.Resources["GamePressedButtonBrush"]).Color = Color.FromArgb(255, 30, 30, 30);
            ((SolidColorBrush)Application.Current.Resources["GameForegroundButtonBrush"]).Color = Color.FromArgb(255, 255, 255, 255);
            ((SolidColorBrush)Application.Current.Resources["GameLightBrush"]).Color = Color.FromArgb(255, 190, 190, 190);
            ((SolidColorBrush)Application.Current.Resources["GameDarkBrush"]).Color = Color.FromArgb(255, 255, 255, 255);
            ((SolidColorBrush)Application.Current.Resources["GameBlockBrush"]).Color = Color.FromArgb(255, 40, 40, 40);
        }
    }
}
