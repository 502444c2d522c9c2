/*
 * Maps a boolean to one of two characters for display, with the first character for true and the
 * second for false. A null value counts as false.
 */
using System;
using System.Windows.Data;

namespace G2048Plus.Game.System
{
    public sealed class SoundIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            return (value != null && (bool)value) ? '\uE247' : '\uE246';
        }

        public object ConvertBack(object value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
