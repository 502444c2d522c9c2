/*
 * Defines a content control that shows an integer Value as text and colors itself by a separate
 * integer Tile, with a string Title stored alongside. Three dependency properties back the public
 * properties. Their change callbacks write each new value back through the CLR setters, so a
 * change made directly on a dependency property still runs the setter's side effects. Setting Tile
 * recolors the control through UpdateStyle, setting Value replaces Content with the number's text,
 * and Title is only stored.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace TileControl
{
    public class Board : ContentControl
    {
        /// <summary>
        /// Registered in the static constructor, each with a change callback that routes the new
        /// value back through the matching CLR property.
        /// </summary>
        public static readonly DependencyProperty TileProperty;
        public static readonly DependencyProperty TitleProperty;
        public static readonly DependencyProperty ValueProperty;

        static Board()
        {
            TileProperty = DependencyProperty.Register("Tile",
                typeof(int), typeof(Board),
                new PropertyMetadata(TilePropertyChanged));
            TitleProperty = DependencyProperty.Register("Title",
                typeof(string), typeof(Board),
                new PropertyMetadata(TitlePropertyChanged));
            ValueProperty = DependencyProperty.Register("Value",
                typeof(int), typeof(Board),
                new PropertyMetadata(ValuePropertyChanged));
        }

        /// <summary>
        /// Re-entering the Tile setter calls SetValue with the value already stored, which raises
        /// no second change notification, so the round trip happens once while UpdateStyle still
        /// runs for values applied through the dependency property.
        /// </summary>
        private static void TilePropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var board = (Board)d;
            board.Tile = (int)e.NewValue;
        }

        /// <summary>
        /// Title's setter has no side effects, so this callback only stores the same string again.
        /// </summary>
        private static void TitlePropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var board = (Board)d;
            board.Title = (string)e.NewValue;
        }

        /// <summary>
        /// Routes dependency-property changes through the Value setter so Content stays the text
        /// form of Value.
        /// </summary>
        private static void ValuePropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var board = (Board)d;
            board.Value = (int)e.NewValue;
        }
        
        #region Configuration

        /// <summary>
        /// Initializes a new instance of the <see cref="Board"/> class.
        /// </summary>
        public Board()
        {
            // Tile and Value start at the int default 0, so no change callback fires here; calling
            // the setters still applies UpdateStyle(0) and Content "0". Title moves from the
            // string default null to an empty string, which does raise its callback once.
            Tile = 0;
            Value = 0;
            Title = "";
            // Makes default style lookup use Board as its key.
            DefaultStyleKey = typeof (Board);
        }

        /// <summary>
        /// Gets or sets the id of the <see cref="Tile"/> board.
        /// </summary>
        /// <value>The id of the <see cref="Tile"/> board.</value>
        public int Tile
        {
            get { return (int)GetValue(TileProperty); }
            set
            {
                // Stores the value first, then recolors from the passed value rather than reading
                // it back.
                SetValue(TileProperty, value);
                UpdateStyle(value);
            }
        }

        /// <summary>
        /// Gets or sets the Title of this <see cref="Board"/> object.
        /// </summary>
        /// <value>The title of this <see cref="Board"/> object.</value>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the value contained in this <see cref="Board"/> object.
        /// </summary>
        /// <value>The value contained in this <see cref="Board"/> object.</value>
        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set
            {
                SetValue(ValueProperty, value);
                // Content follows Value as decimal text, so 256 becomes "256" and a negative value
                // keeps its minus sign.
                Content = value.ToString();
            }
        }

        /// <summary>
        /// Gets or sets the content of the current <see cref="T:System.Windows.Controls.ContentControl"/>.
        /// </summary>
        /// <returns>The content of a <see cref="T:System.Windows.Controls.ContentControl"/>. The default is null.</returns>
        public new string Content
        {
            // Hides the base object-typed Content with a string view; if base.Content holds
            // anything other than a string, this getter returns null.
            get { return base.Content as string; }
            // Private so Content changes only through the Value setter.
            private set { base.Content = value; }
        }

        #endregion //Configuration
        /// <summary>
        /// Picks colors from n: a dark foreground for any n below 8, including zero and negatives,
        /// and a light one from 8 up. The background is an exact match for 0, 2 and each power of
        /// two from 4 to 4096; any other n, such as 3 or 8192, takes the default background. Each
        /// call allocates new brushes.
        /// </summary>
        private void UpdateStyle(int n)
        {
            Foreground = n < 8
                             ? new SolidColorBrush(Color.FromArgb(255, 71, 64, 58))
                             : new SolidColorBrush(Color.FromArgb(255, 249, 246, 242));
            switch (n)
            {
                // 0 and 2 share the same background.
                case 0:
                case 2:
                    Background = new SolidColorBrush(Color.FromArgb(255, 238, 228, 218));
                    break;
                case 4:
                    Background = new SolidColorBrush(Color.FromArgb(255, 237, 224, 200));
                    break;
                case 8:
                    Background = new SolidColorBrush(Color.FromArgb(255, 242, 177, 121));
                    break;
                case 16:
                    Background = new SolidColorBrush(Color.FromArgb(255, 245, 149, 99));
                    break;
                case 32:
                    Background = new SolidColorBrush(Color.FromArgb(255, 246, 124, 95));
                    break;
                case 64:
                    Background = new SolidColorBrush(Color.FromArgb(255, 246, 94, 59));
                    break;
                case 128:
                    Background = new SolidColorBrush(Color.FromArgb(255, 237, 207, 114));
                    break;
                case 256:
                    Background = new SolidColorBrush(Color.FromArgb(255, 227, 200, 83));
                    break;
                case 512:
                    Background = new SolidColorBrush(Color.FromArgb(255, 240, 190, 56));
                    break;
                case 1024:
                    Background = new SolidColorBrush(Color.FromArgb(255, 255, 175, 000));
                    break;
                case 2048:
                    Background = new SolidColorBrush(Color.FromArgb(255, 255, 140, 000));
                    break;
                case 4096:
                    Background = new SolidColorBrush(Color.FromArgb(255, 244, 117, 023));
                    break;
                // Catches every value not listed above, including values beyond 4096.
                default:
                    Background = new SolidColorBrush(Color.FromArgb(255, 204, 051, 000));
                    break;
            }
        }
    }
}
