/*
 * Defines a square content control that shows an integer as text on a colored background, sized
 * and typeset from a scale setting. Scale sets the control's Width and Height and is kept in a
 * plain field. Setting Value stores the number, writes its text into Content (24 shows as "X") and
 * calls UpdateStyle, which picks colors from the number and a font size and text margin from both
 * its magnitude and Scale. Scale has to be set before Value for the text to match, because
 * changing Scale later does not restyle the text. The constructor with coordinates also positions
 * the tile for a Canvas parent.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;

namespace TileControl
{
    /// <summary>
    /// Displays a number in a colored tile.
    /// </summary>
    public class Tile : ContentControl
    {
        #region Properties and Events

        /// <summary>
        /// <see cref="DependencyProperty"/> for the number shown
        /// by the tile.
        /// </summary>
        public static readonly DependencyProperty ValueProperty;

        /// <summary>
        /// <see cref="DependencyProperty"/> for the margin
        /// of the tile's text.
        /// </summary>
        public static readonly DependencyProperty TextMarginProperty;

        /// <summary>
        /// Backs Scale. It is not a dependency property, so it cannot be styled or bound, and it
        /// starts at 0, which every switch treats the same as 4.
        /// </summary>
        private int _scale;

        #endregion //Properties and Events

        #region Initialization

        /// <summary>
        /// Initializes the <see cref="Tile"/> class.
        /// </summary>
        static Tile()
        {
            // Registered with no metadata and so no change callback: only the Value CLR setter
            // updates Content and the style.
            ValueProperty = DependencyProperty.Register("Value",
                typeof(int), typeof(Tile), null);

            // Read-only from outside through a private setter; UpdateStyle sets it together with
            // FontSize.
            TextMarginProperty = DependencyProperty.Register("TextMargin",
              typeof(Thickness), typeof(Tile), null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Tile"/> class.
        /// </summary>
        public Tile()
        {
            // Scale goes first because the Value setter's UpdateStyle reads Scale to choose
            // FontSize and TextMargin.
            Scale = 4;
            Value = 2;
            DefaultStyleKey = typeof(Tile);
        }

        /// <summary>
        /// Creates a tile showing n at (x, y). Canvas.SetLeft and SetTop set attached properties
        /// that take effect only when the parent is a Canvas. Scale is again set before Value so
        /// the text is sized for this scale; for example, Tile(8, 10, 20, 6) gives a 58 by 58 tile
        /// with FontSize 38.
        /// </summary>
        public Tile(int n, int x, int y, int scale = 4)
        {
            Scale = scale;
            Value = n;
            Canvas.SetLeft(this, x);
            Canvas.SetTop(this, y);
            DefaultStyleKey = typeof(Tile);
        }

        #endregion //Initialization

        /// <summary>
        /// Gets or sets the number shown by this tile.
        /// </summary>
        /// <value>The number shown by this tile.</value>
        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set
            {
                SetValue(ValueProperty, value);
                // 24 is shown as "X" rather than its digits; it has its own background case, and
                // its font comes from the n < 100 branch.
                Content = value == 24 ? "X" : value.ToString();
                UpdateStyle(value);
            }
        }

        public Thickness TextMargin
        {
            get { return (Thickness)GetValue(TextMarginProperty); }
            private set { SetValue(TextMarginProperty, value); }
        }

        /// <summary>
        /// Only 5 and 6 have their own sizes; every other value, including the default 4, gives 94
        /// by 94. The raw value is kept even when it falls to the default, and UpdateStyle maps it
        /// the same way. Setting Scale does not call UpdateStyle, so FontSize and TextMargin keep
        /// the previous scale's values until Value is set again.
        /// </summary>
        public int Scale
        {
            get { return _scale; }
            set
            {
                _scale = value;
                switch (value)
                {
                    case 5:
                        {
                            // Writes through base because this class's Height and Width have no
                            // setters.
                            base.Height = 72;
                            base.Width = 72;
                        }
                        break;
                    case 6:
                        {
                            base.Height = 58;
                            base.Width = 58;
                        }
                        break;
                    default:
                        {
                            base.Height = 94;
                            base.Width = 94;
                        }
                        break;
                }
            }
        }

        public new string Content
        {
            // Returns null if base.Content holds anything other than a string.
            get { return base.Content as string; }
            // Private so the shown text always comes from the Value setter.
            private set { base.Content = value; }
        }
        /// <summary>
        /// Hide the base setters when the control is used through a Tile reference, leaving Scale
        /// as the way to size it.
        /// </summary>
        public new double Height { get { return base.Height; } }
        public new double Width { get { return base.Width; } }
        

        #region Methods
        /// <summary>
        /// Sets colors by exact value and text size by digit count. The foreground is dark below 8
        /// and light from 8 up. The background matches 0, 2, 24 and the powers of two from 4 to
        /// 4096, and every other value, such as 6 or 8192, takes the default.
        /// </summary>
        private void UpdateStyle(int n)
        {
            Foreground = n < 8
                             ? new SolidColorBrush(Color.FromArgb(255, 71, 64, 58))
                             : new SolidColorBrush(Color.FromArgb(255, 249, 246, 242));
            switch (n)
            {
                case 0:
                    // Alpha 0 makes the background fully transparent, so a 0 tile shows whatever
                    // lies beneath it.
                    Background = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                    break;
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
                // Background for the value that is shown as "X".
                case 24:
                    Background = new SolidColorBrush(Color.FromArgb(255, 170, 30, 00));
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
                default:
                    Background = new SolidColorBrush(Color.FromArgb(255, 204, 051, 000));
                    break;
            }
            // Branches by magnitude so longer numbers get smaller text: below 100 (one or two
            // digits, and any negative value), below 1000, below 10000, and 10000 up. For example,
            // 2048 at Scale 6 lands in the n < 10000 branch with FontSize 23 and a top margin of
            // -4.
            if (n < 100)
            {
                switch (Scale)
                {
                    case 5:
                        {
                            FontSize = 42;
                            // Thickness order is left, top, right, bottom. Across all branches
                            // only the top value varies, moving closer to zero as the font
                            // shrinks.
                            TextMargin = new Thickness(2,-7,2,0);
                        }
                        break;
                    case 6:
                        {
                            FontSize = 38;
                            TextMargin = new Thickness(2, -6, 2, 0);
                        }
                        break;
                    // Reached for Scale 4 and any value other than 5 and 6.
                    default:
                        {
                            FontSize = 45;
                            TextMargin = new Thickness(2, -7, 2, 0);
                        }
                        break;
                }
            }
            else if (n < 1000)
            {
                switch (Scale)
                {
                    case 5:
                        {
                            FontSize = 32;
                            TextMargin = new Thickness(2, -6, 2, 0);
                        }
                        break;
                    case 6:
                        {
                            FontSize = 28;
                            TextMargin = new Thickness(2, -5, 2, 0);
                        }
                        break;
                    default:
                        {
                            FontSize = 35;
                            TextMargin = new Thickness(2, -6, 2, 0);
                        }
                        break;
                }
            }
            else if (n < 10000)
            {
                switch (Scale)
                {
                    case 5:
                        {
                            FontSize = 27;
                            TextMargin = new Thickness(2, -5, 2, 0);
                        }
                        break;
                    case 6:
                        {
                            FontSize = 23;
                            TextMargin = new Thickness(2, -4, 2, 0);
                        }
                        break;
                    default:
                        {
                            FontSize = 30;
                            TextMargin = new Thickness(2, -5, 2, 0);
                        }
                        break;
                }
            }
            else
            {
                // Five or more digits; for example, 16384 at the default scale gives FontSize 25.
                switch (Scale)
                {
                    case 5:
                        {
                            FontSize = 22;
                            TextMargin = new Thickness(2, -4, 2, 0);
                        }
                        break;
                    case 6:
                        {
                            FontSize = 18;
                            TextMargin = new Thickness(2, -3, 2, 0);
                        }
                        break;
                    default:
                        {
                            FontSize = 25;
                            TextMargin = new Thickness(2, -4, 2, 0);
                        }
                        break;
                }
            }
        }
        #endregion //Methods
    }
}
