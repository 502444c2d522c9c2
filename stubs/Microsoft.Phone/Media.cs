// Stand-in for Silverlight's brushes, transforms, storyboards and data binding on Windows Phone 8.
// A storyboard applies its animations' end values at once and completes before Begin returns.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Markup;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;
        public static Color FromArgb(byte a, byte r, byte g, byte b) { return new Color { A = a, R = r, G = g, B = b }; }
    }

    public class Brush : DependencyObject { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    public class Transform : DependencyObject { }

    public class ScaleTransform : Transform
    {
        public double ScaleX { get; set; } = 1;
        public double ScaleY { get; set; } = 1;
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    public enum EasingMode { EaseOut, EaseIn, EaseInOut }
    public interface IEasingFunction { }

    public class PowerEase : IEasingFunction
    {
        public EasingMode EasingMode { get; set; }
        public double Power { get; set; }
    }

    public class Timeline : DependencyObject
    {
        internal DependencyObject Target;
        internal string TargetName;
        internal PropertyPath TargetProperty;

        public Duration Duration { get; set; }
        public TimeSpan? BeginTime { get; set; }
        public bool AutoReverse { get; set; }

        /// <summary>The value the animation leaves on its target, or null when it leaves none.</summary>
        internal virtual object EndValue { get { return null; } }
    }

    public class DoubleAnimation : Timeline
    {
        public double? From { get; set; }
        public double? To { get; set; }
        public IEasingFunction EasingFunction { get; set; }
        /// <summary>
        /// An auto-reversed animation leaves its target untouched here, while in Silverlight it
        /// ends back at its start value (From when set); From and the easing function are never
        /// read.
        /// </summary>
        internal override object EndValue { get { return AutoReverse ? null : To; } }
    }

    public struct KeyTime
    {
        public TimeSpan TimeSpan { get; private set; }
        public static KeyTime FromTimeSpan(TimeSpan timeSpan) { return new KeyTime { TimeSpan = timeSpan }; }
    }

    public class DiscreteObjectKeyFrame : DependencyObject
    {
        public KeyTime KeyTime { get; set; }
        public object Value { get; set; }
    }

    [ContentProperty("KeyFrames")]
    public class ObjectAnimationUsingKeyFrames : Timeline
    {
        public List<DiscreteObjectKeyFrame> KeyFrames { get; } = new List<DiscreteObjectKeyFrame>();
        /// <summary>
        /// Takes the last frame in list order and ignores KeyTime, whereas Silverlight holds the
        /// value of the frame with the latest KeyTime.
        /// </summary>
        internal override object EndValue { get { return KeyFrames.Count == 0 ? null : KeyFrames[KeyFrames.Count - 1].Value; } }
    }

    [ContentProperty("Children")]
    public class Storyboard : Timeline
    {
        /// <summary>The element whose XAML name scope resolves TargetName.</summary>
        internal FrameworkElement NameScope;

        public List<Timeline> Children { get; } = new List<Timeline>();
        public event EventHandler Completed;

        public static void SetTarget(Timeline timeline, DependencyObject target) { timeline.Target = target; }
        public static void SetTargetName(Timeline timeline, string name) { timeline.TargetName = name; }
        public static void SetTargetProperty(Timeline timeline, PropertyPath path) { timeline.TargetProperty = path; }

        /// <summary>
        /// BeginTime and Duration are ignored, so a delayed child is applied at the same moment as
        /// the others.
        /// </summary>
        public void Begin()
        {
            foreach (Timeline child in Children)
            {
                object target = child.Target;
                if (target == null && child.TargetName != null && NameScope != null) target = NameScope.FindName(child.TargetName);
                object value = child.EndValue;
                if (target != null && value != null && child.TargetProperty != null)
                    XamlValues.SetPath(target, child.TargetProperty.Path, value);
            }
            if (Completed != null) Completed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Empty: the end values Begin applied stay in place, whereas Silverlight's Stop returns
        /// the animated properties to their values from before the storyboard.
        /// </summary>
        public void Stop() { }
    }
}

namespace System.Windows.Data
{
    public enum BindingMode { OneWay, OneTime, TwoWay }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public class Binding
    {
        public PropertyPath Path { get; set; }
        public BindingMode Mode { get; set; }
        public object Source { get; set; }
        public IValueConverter Converter { get; set; }
    }

    /// <summary>
    /// Follows the dotted path from the source, listening to every step that notifies changes,
    /// and sets the converted end value on the target property.
    /// </summary>
    public class BindingExpression
    {
        private readonly FrameworkElement target;
        private readonly DependencyProperty property;
        private readonly Binding binding;
        private readonly List<INotifyPropertyChanged> listened = new List<INotifyPropertyChanged>();

        internal BindingExpression(FrameworkElement target, DependencyProperty property, Binding binding)
        {
            this.target = target;
            this.property = property;
            this.binding = binding;
        }

        /// <summary>
        /// Mode is ignored: every binding keeps listening, OneTime included, and TwoWay never
        /// writes back to the source as it does in Silverlight.
        /// </summary>
        internal void Refresh()
        {
            foreach (var source in listened) source.PropertyChanged -= OnSourceChanged;
            listened.Clear();

            object value = binding.Source ?? target.DataContext;
            string path = binding.Path == null ? "" : binding.Path.Path;
            foreach (string step in path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (value == null) return;
                var notifier = value as INotifyPropertyChanged;
                if (notifier != null) { notifier.PropertyChanged += OnSourceChanged; listened.Add(notifier); }
                PropertyInfo info = value.GetType().GetProperty(step, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                if (info == null) return;
                value = info.GetValue(value);
            }
            if (binding.Converter != null) value = binding.Converter.Convert(value, property.PropertyType, null, CultureInfo.CurrentCulture);
            target.SetValue(property, XamlValues.ChangeType(value, property.PropertyType));
        }

        private void OnSourceChanged(object sender, PropertyChangedEventArgs e) { Refresh(); }
    }
}
