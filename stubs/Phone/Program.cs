// Stand-in for the phone: starts the app as Windows Phone 8 would, then reads one action a line from
// standard input (click, tap, swipe, back, deactivate, activate, ok, cancel) and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using G2048Plus;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using TileControl;

namespace Phone
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var app = new App();
            PhoneApplicationService.Current.RaiseLaunching();
            XDocument manifest = XDocument.Load(typeof(App).Assembly.GetManifestResourceStream("Properties/WMAppManifest.xml"));
            string start = manifest.Descendants("DefaultTask").First().Attribute("NavigationPage").Value;
            if (!Act(app, () => App.RootFrame.Navigate(new Uri("/" + start, UriKind.Relative)))) return 1;
            PrintScreen();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                Console.WriteLine("> " + line.Trim());
                bool closed = false;
                if (!Act(app, () => closed = Do(words))) return 1;
                if (closed)
                {
                    Console.WriteLine("[The app closes]");
                    PhoneApplicationService.Current.RaiseClosing();
                    return 0;
                }
                PrintScreen();
            }
            PhoneApplicationService.Current.RaiseClosing();
            return 0;
        }

        /// <summary>Runs an action; an exception that escapes it goes to Application.UnhandledException and, unhandled, ends the app.</summary>
        private static bool Act(Application app, Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("[Unhandled exception] " + ex.GetType().Name + ": " + ex.Message);
                if (app.RaiseUnhandledException(ex)) return true;
                Console.WriteLine("[The app ends]");
                return false;
            }
        }

        /// <summary>Does one action; true when the app closes.</summary>
        private static bool Do(string[] words)
        {
            var page = (PhoneApplicationPage)App.RootFrame.Content;
            object element = words.Length > 1 ? page.FindName(words[1]) : null;
            if (words.Length > 1 && element == null)
            {
                Console.WriteLine("[No element " + words[1] + " on this page]");
                return false;
            }
            switch (words[0])
            {
                case "click":
                    ((Button)element).RaiseClick();
                    break;
                case "tap":
                    ((UIElement)element).RaiseTap();
                    break;
                case "swipe":
                    ((UIElement)element).RaiseManipulationCompleted(
                        double.Parse(words[2], CultureInfo.InvariantCulture), double.Parse(words[3], CultureInfo.InvariantCulture));
                    break;
                case "back":
                    if (page.RaiseBackKeyPress()) break;
                    if (!App.RootFrame.CanGoBack) return true;
                    App.RootFrame.GoBack();
                    break;
                case "deactivate":
                    App.RootFrame.Deactivate();
                    PhoneApplicationService.Current.RaiseDeactivated();
                    break;
                case "activate":
                    PhoneApplicationService.Current.RaiseActivated(false);
                    App.RootFrame.Activate();
                    break;
                case "ok":
                case "cancel":
                    Console.WriteLine("[No message box is waiting]");
                    break;
                default:
                    Console.WriteLine("[Unknown action " + words[0] + "]");
                    break;
            }
            return false;
        }

        private static void PrintScreen()
        {
            object page = App.RootFrame.Content;
            Console.WriteLine("== " + page.GetType().Name);
            Print(((UserControl)page).Content, 1);
        }

        /// <summary>One line for each shown element that has a name or a text, then its children.</summary>
        private static void Print(object item, int depth)
        {
            var element = item as FrameworkElement;
            if (element == null || element.Visibility == Visibility.Collapsed) return;
            string text = null;
            var tile = element as Tile;
            if (tile != null) text = tile.Content + " at " + Canvas.GetLeft(tile) + "," + Canvas.GetTop(tile);
            else if (element is TextBlock) text = ((TextBlock)element).Text;
            else if (element is PivotItem) text = ((PivotItem)element).Header as string;
            else if (element is ContentControl) text = ((ContentControl)element).Content as string;
            if (text != null) text = string.Concat(text.Select(c => c >= '\uE000' && c <= '\uF8FF' ? "\\u" + ((int)c).ToString("X4") : c == '\n' ? "\\n" : c.ToString()));
            if (element.Name != null || text != null)
                Console.WriteLine(new string(' ', 2 * depth) + (element.Name != null ? element.Name + " " : "") + element.GetType().Name
                    + (text != null ? " \"" + text + "\"" : "") + (element.Opacity < 1 ? " (opacity " + element.Opacity + ")" : ""));
            if (element is Panel) foreach (UIElement child in ((Panel)element).Children) Print(child, depth + 1);
            if (element is Pivot) foreach (UIElement child in ((Pivot)element).Items) Print(child, depth + 1);
            if (element is ContentControl) Print(((ContentControl)element).Content, depth + 1);
            if (element is UserControl) Print(((UserControl)element).Content, depth + 1);
        }
    }
}
