using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TileControl;
using Xunit;

namespace Tests
{
    public class TileTests
    {
        private static Color ColorOf(Brush brush) { return ((SolidColorBrush)brush).Color; }

        [Fact]
        public void TileShowsItsValueWithTheColoursAndFontSizeOfItsValueAndScale()
        {
            var x = new Tile(24, 110, 220);
            Assert.Equal("X", x.Content);
            Assert.Equal(Color.FromArgb(255, 170, 30, 0), ColorOf(x.Background));
            Assert.Equal(Color.FromArgb(255, 249, 246, 242), ColorOf(x.Foreground));
            Assert.Equal(45, x.FontSize);
            Assert.Equal(94, x.Width);
            Assert.Equal(110, Canvas.GetLeft(x));
            Assert.Equal(220, Canvas.GetTop(x));

            var small = new Tile(4, 0, 0, 6);
            Assert.Equal(Color.FromArgb(255, 71, 64, 58), ColorOf(small.Foreground));
            Assert.Equal(38, small.FontSize);
            Assert.Equal(58, small.Height);

            var big = new Tile(512, 0, 0, 5);
            Assert.Equal("512", big.Content);
            Assert.Equal(32, big.FontSize);
            Assert.Equal(new Thickness(2, -6, 2, 0), big.TextMargin);
            big.Value = 16384;
            Assert.Equal(Color.FromArgb(255, 204, 51, 0), ColorOf(big.Background));
            Assert.Equal(22, big.FontSize);
            Assert.Equal(0, ColorOf(new Tile(0, 0, 0).Background).A);
        }

        [Fact]
        public void BoardShowsItsTitleAndValueInTheColoursOfItsTile()
        {
            var board = new Board { Title = "BEST", Value = 2148 };
            Assert.Equal("2148", board.Content);
            Assert.Equal(Color.FromArgb(255, 238, 228, 218), ColorOf(board.Background));
            Assert.Equal(Color.FromArgb(255, 71, 64, 58), ColorOf(board.Foreground));

            board.Tile = 2048;
            Assert.Equal("BEST", board.Title);
            Assert.Equal("2148", board.Content);
            Assert.Equal(Color.FromArgb(255, 255, 140, 0), ColorOf(board.Background));
            Assert.Equal(Color.FromArgb(255, 249, 246, 242), ColorOf(board.Foreground));

            board.SetValue(Board.ValueProperty, 7);
            Assert.Equal("7", board.Content);
        }
    }
}
