// Stand-in for Silverlight's System.Windows core on Windows Phone 8: the property system, the
// element tree with its inherited DataContext, the Application object and MessageBox. No drawing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows
{
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public class PropertyMetadata
    {
        public PropertyMetadata(PropertyChangedCallback propertyChangedCallback) { Callback = propertyChangedCallback; }
        internal PropertyChangedCallback Callback { get; private set; }
    }

    public class DependencyPropertyChangedEventArgs : EventArgs
    {
        internal DependencyPropertyChangedEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    public class DependencyProperty
    {
        internal Type PropertyType;
        internal PropertyMetadata Metadata;

        /// <summary>
        /// The name and owner type are dropped: registering the same name twice gives two separate
        /// properties, where Silverlight rejects the duplicate.
        /// </summary>
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty { PropertyType = propertyType, Metadata = typeMetadata };
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return Register(name, propertyType, ownerType, defaultMetadata);
        }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value;
            if (values.TryGetValue(dp, out value)) return value;
            // An unset property gives its type's default (0, false, null) rather than a default
            // from metadata, which this PropertyMetadata cannot carry as Silverlight's can.
            return dp.PropertyType.IsValueType ? Activator.CreateInstance(dp.PropertyType) : null;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            object old = GetValue(dp);
            values[dp] = value;
            // Stores a value of any type without a check, where Silverlight throws when the value
            // does not fit the property's type.
            if (!Equals(old, value) && dp.Metadata != null && dp.Metadata.Callback != null)
                dp.Metadata.Callback(this, new DependencyPropertyChangedEventArgs(old, value));
        }
    }

    public enum Visibility { Visible, Collapsed }
    public enum FlowDirection { LeftToRight, RightToLeft }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength) { }
        public Thickness(double left, double top, double right, double bottom) : this() { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public struct Point
    {
        public Point(double x, double y) : this() { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Duration
    {
        public Duration(TimeSpan timeSpan) : this() { TimeSpan = timeSpan; }
        public TimeSpan TimeSpan { get; private set; }
    }

    public sealed class PropertyPath
    {
        public PropertyPath(string path) { Path = path; }
        public string Path { get; private set; }
    }

    public class RoutedEventArgs : EventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public sealed class ResourceDictionary : Dictionary<object, object> { }

    public class UIElement : DependencyObject
    {
        public double Opacity { get; set; } = 1;
        public Visibility Visibility { get; set; }
        public Transform RenderTransform { get; set; }

        public event EventHandler<GestureEventArgs> Tap;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        /// <summary>What the touch screen does on a tap: raises Tap (start program).</summary>
        public void RaiseTap() { if (Tap != null) Tap(this, new GestureEventArgs()); }

        /// <summary>What the touch screen does at the end of a drag: raises ManipulationCompleted (start program).</summary>
        public void RaiseManipulationCompleted(double dx, double dy)
        {
            // As with Tap, the event does not reach ancestors, and only the total translation is
            // given, without the final velocities Silverlight also reports.
            if (ManipulationCompleted != null) ManipulationCompleted(this, new ManipulationCompletedEventArgs(new Point(dx, dy)));
        }
    }

    /// <summary>
    /// Element of the logical tree: Parent is set on add, DataContext is inherited from the parent
    /// and re-applies the bindings of this element and its children when it changes.
    /// </summary>
    public class FrameworkElement : UIElement
    {
        private object dataContext;
        private bool hasDataContext;
        private readonly List<FrameworkElement> children = new List<FrameworkElement>();
        private readonly List<BindingExpression> bindings = new List<BindingExpression>();
        internal Dictionary<string, object> NameScope;
        private ResourceDictionary resources;

        public string Name { get; set; }
        public object Tag { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public Thickness Margin { get; set; }
        public XmlLanguage Language { get; set; }
        public FlowDirection FlowDirection { get; set; }
        public DependencyObject Parent { get; private set; }
        public ResourceDictionary Resources { get { return resources ?? (resources = new ResourceDictionary()); } }

        public object DataContext
        {
            get
            {
                if (hasDataContext) return dataContext;
                var parent = Parent as FrameworkElement;
                return parent != null ? parent.DataContext : null;
            }
            set { dataContext = value; hasDataContext = true; OnDataContextChanged(); }
        }

        public BindingExpression SetBinding(DependencyProperty dp, Binding binding)
        {
            var expression = new BindingExpression(this, dp, binding);
            bindings.Add(expression);
            expression.Refresh();
            return expression;
        }

        public object FindName(string name)
        {
            for (FrameworkElement e = this; e != null; e = e.Parent as FrameworkElement)
            {
                object found;
                if (e.NameScope != null && e.NameScope.TryGetValue(name, out found)) return found;
            }
            return null;
        }

        internal void AddLogicalChild(object child)
        {
            var element = child as FrameworkElement;
            if (element == null) return;
            if (element.Parent != null) throw new InvalidOperationException("Element is already the child of another element.");
            element.Parent = this;
            children.Add(element);
            element.OnDataContextChanged();
        }

        internal void RemoveLogicalChild(object child)
        {
            var element = child as FrameworkElement;
            if (element == null || !children.Remove(element)) return;
            element.Parent = null;
            element.OnDataContextChanged();
        }

        private void OnDataContextChanged()
        {
            foreach (var binding in bindings) binding.Refresh();
            foreach (var child in children)
                if (!child.hasDataContext) child.OnDataContextChanged();
        }
    }

    /// <summary>Keeps its owner as the Parent of every element it holds.</summary>
    public class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement owner;
        internal UIElementCollection(FrameworkElement owner) { this.owner = owner; }

        /// <summary>
        /// Replacing an item through the indexer goes to SetItem, which is not overridden, so the
        /// new element gets no Parent and the old one keeps its own, unlike Silverlight, which
        /// re-parents both.
        /// </summary>
        protected override void InsertItem(int index, UIElement item) { owner.AddLogicalChild(item); base.InsertItem(index, item); }
        protected override void RemoveItem(int index) { owner.RemoveLogicalChild(this[index]); base.RemoveItem(index); }
        protected override void ClearItems() { foreach (var item in this) owner.RemoveLogicalChild(item); base.ClearItems(); }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled) { ExceptionObject = ex; Handled = handled; }
        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class Settings { public bool EnableFrameRateCounter { get; set; } }
    public class SilverlightHost { public Settings Settings { get; } = new Settings(); }

    public class Application
    {
        public Application() { Current = this; }

        public static Application Current { get; private set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public List<object> ApplicationLifetimeObjects { get; } = new List<object>();
        public UIElement RootVisual { get; set; }
        public SilverlightHost Host { get; } = new SilverlightHost();

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator) { XamlLoader.Load(component, resourceLocator); }

        /// <summary>What the runtime does with an exception nothing caught (start program).</summary>
        public bool RaiseUnhandledException(Exception ex)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(ex, false);
            if (UnhandledException != null) UnhandledException(this, args);
            return args.Handled;
        }
    }

    public enum MessageBoxButton { OK, OKCancel }
    public enum MessageBoxResult { None, OK, Cancel }

    /// <summary>Writes the message to standard output; OKCancel reads the answer, "ok" or anything else, from standard input.</summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine("[MessageBox] " + caption + ": " + messageBoxText);
            if (button == MessageBoxButton.OK) return MessageBoxResult.OK;
            Console.WriteLine("[MessageBox] ok / cancel?");
            string answer = Console.ReadLine();
            Console.WriteLine("> " + answer);
            return answer != null && answer.Trim() == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }
}

namespace System.Windows.Markup
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public sealed class XmlLanguage
    {
        public string IetfLanguageTag { get; private set; }
        public static XmlLanguage GetLanguage(string ietfLanguageTag) { return new XmlLanguage { IetfLanguageTag = ietfLanguageTag }; }
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs { }

    public sealed class ManipulationDelta
    {
        internal ManipulationDelta(Point translation) { Translation = translation; }
        public Point Translation { get; private set; }
    }

    public sealed class ManipulationCompletedEventArgs : RoutedEventArgs
    {
        internal ManipulationCompletedEventArgs(Point translation) { TotalManipulation = new ManipulationDelta(translation); }
        public ManipulationDelta TotalManipulation { get; private set; }
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public Brush Foreground { get; set; }
        public Brush Background { get; set; }
        public double FontSize { get; set; }
        protected object DefaultStyleKey { get; set; }
    }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(ContentControl),
            new PropertyMetadata((d, e) => { ((FrameworkElement)d).RemoveLogicalChild(e.OldValue); ((FrameworkElement)d).AddLogicalChild(e.NewValue); }));

        public object Content { get { return GetValue(ContentProperty); } set { SetValue(ContentProperty, value); } }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>What a press of the button does: raises Click (start program).</summary>
        public void RaiseClick() { if (Click != null) Click(this, new RoutedEventArgs()); }
    }

    [ContentProperty("Content")]
    public class UserControl : Control
    {
        private UIElement content;
        public UIElement Content { get { return content; } set { RemoveLogicalChild(content); content = value; AddLogicalChild(value); } }
    }

    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }
        public UIElementCollection Children { get; private set; }
        public Brush Background { get; set; }
    }

    public class Grid : Panel { }

    public enum Orientation { Vertical, Horizontal }
    public class StackPanel : Panel { public Orientation Orientation { get; set; } }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = DependencyProperty.RegisterAttached("Left", typeof(double), typeof(Canvas), null);
        public static readonly DependencyProperty TopProperty = DependencyProperty.RegisterAttached("Top", typeof(double), typeof(Canvas), null);
        public static double GetLeft(UIElement element) { return (double)element.GetValue(LeftProperty); }
        public static void SetLeft(UIElement element, double length) { element.SetValue(LeftProperty, length); }
        public static double GetTop(UIElement element) { return (double)element.GetValue(TopProperty); }
        public static void SetTop(UIElement element, double length) { element.SetValue(TopProperty, length); }
    }

    public class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBlock), null);
        /// <summary>
        /// A TextBlock whose Text was never set gives null here, whereas Silverlight's default is
        /// the empty string.
        /// </summary>
        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
        public Brush Foreground { get; set; }
    }
}
