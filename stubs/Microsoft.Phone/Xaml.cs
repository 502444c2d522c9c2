// Stand-in for Silverlight's XAML parser (Application.LoadComponent): a small reader of the XAML
// embedded in an assembly, with {Binding} and {StaticResource} and the plain value conversions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlValues
    {
        internal static Type FindStubType(string name)
        {
            return typeof(XamlValues).Assembly.GetTypes().FirstOrDefault(t => t.IsPublic && t.Name == name)
                ?? throw new InvalidOperationException("Unknown XAML type " + name);
        }

        /// <summary>The most derived public property of that name, so a property hidden with 'new' wins.</summary>
        internal static PropertyInfo FindProperty(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                PropertyInfo info = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (info != null) return info;
            }
            return null;
        }

        internal static object FromString(string text, Type type)
        {
            if (type == typeof(string) || type == typeof(object)) return text;
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (t.IsEnum) return Enum.Parse(t, text);
            if (t == typeof(Thickness))
            {
                double[] n = text.Split(',').Select(x => double.Parse(x, inv)).ToArray();
                return n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1], n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]);
            }
            if (t == typeof(Color) || typeof(Brush).IsAssignableFrom(t))
            {
                // Only hex text is read here, as #RRGGBB or #AARRGGBB; Silverlight also takes
                // named colours such as Red, which make uint.Parse throw in this stub.
                uint argb = uint.Parse(text.TrimStart('#'), NumberStyles.HexNumber);
                if (text.Length == 7) argb |= 0xFF000000;
                Color color = Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
                return t == typeof(Color) ? (object)color : new SolidColorBrush(color);
            }
            // Silverlight also accepts Automatic and Forever for a Duration; here all text goes to
            // TimeSpan.Parse, so those two throw.
            if (t == typeof(Duration)) return new Duration(TimeSpan.Parse(text, inv));
            if (t == typeof(KeyTime)) return KeyTime.FromTimeSpan(TimeSpan.Parse(text, inv));
            if (t == typeof(PropertyPath)) return new PropertyPath(text);
            return Convert.ChangeType(text, t, inv);
        }

        internal static object ChangeType(object value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (value is string) return FromString((string)value, type);
            return Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }

        /// <summary>Sets a storyboard's property path: "Opacity", "(UIElement.Opacity)", or an attached one, "(Canvas.Left)".</summary>
        internal static void SetPath(object target, string path, object value)
        {
            // Only the last step of the path is used, so a chained path such as
            // (UIElement.RenderTransform).(CompositeTransform.TranslateX) looks up TranslateX on
            // the target itself, whereas Silverlight follows each step of the chain.
            string p = path.Trim('(', ')');
            int dot = p.LastIndexOf('.');
            string name = p.Substring(dot + 1);
            PropertyInfo info = FindProperty(target.GetType(), name);
            if (info != null && info.CanWrite)
            {
                info.SetValue(target, ChangeType(value, info.PropertyType));
                return;
            }
            MethodInfo setter = FindStubType(p.Substring(0, dot)).GetMethod("Set" + name, BindingFlags.Public | BindingFlags.Static);
            setter.Invoke(null, new[] { target, ChangeType(value, setter.GetParameters()[1].ParameterType) });
        }
    }

    internal sealed class XamlLoader
    {
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        internal const string Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        private readonly object component;
        private readonly Assembly assembly;
        private readonly Dictionary<string, object> names = new Dictionary<string, object>();

        private XamlLoader(object component, Assembly assembly)
        {
            this.component = component;
            this.assembly = assembly;
        }

        /// <summary>Loads "/Assembly;component/Path.xaml" into the component.</summary>
        internal static void Load(object component, Uri uri)
        {
            string s = uri.OriginalString;
            int i = s.IndexOf(";component/", StringComparison.Ordinal);
            Assembly asm = Assembly.Load(s.Substring(1, i - 1));
            var loader = new XamlLoader(component, asm);
            var element = component as FrameworkElement;
            if (element != null) element.NameScope = loader.names;
            loader.Apply(component, Read(asm, s.Substring(i + 11)));
        }

        internal static XElement Read(Assembly asm, string path)
        {
            using (var stream = asm.GetManifestResourceStream(path))
            {
                if (stream == null) throw new InvalidOperationException("No XAML resource " + path + " in " + asm.GetName().Name);
                return XDocument.Load(stream).Root;
            }
        }

        private Type ResolveType(XName name)
        {
            string ns = name.NamespaceName;
            if (ns == Presentation) return XamlValues.FindStubType(name.LocalName);
            if (!ns.StartsWith("clr-namespace:", StringComparison.Ordinal)) throw new InvalidOperationException("Unknown XAML namespace " + ns);
            string[] parts = ns.Substring(14).Split(';');
            Assembly asm = parts.Length > 1 ? Assembly.Load(parts[1].Substring(parts[1].IndexOf('=') + 1)) : assembly;
            return asm.GetType(parts[0] + "." + name.LocalName, true);
        }

        private object Create(XElement e)
        {
            object obj = Activator.CreateInstance(ResolveType(e.Name));
            var storyboard = obj as Storyboard;
            if (storyboard != null) storyboard.NameScope = component as FrameworkElement;
            Apply(obj, e);
            return obj;
        }

        private void Apply(object obj, XElement e)
        {
            foreach (XAttribute a in e.Attributes())
            {
                if (a.IsNamespaceDeclaration) continue;
                if (a.Name.NamespaceName == Xaml && a.Name.LocalName == "Name")
                {
                    names[a.Value] = obj;
                    var element = obj as FrameworkElement;
                    if (element != null) element.Name = a.Value;
                }
                else if (a.Name.NamespaceName == "") SetMember(obj, a.Name.LocalName, a.Value);
            }
            foreach (XElement child in e.Elements())
            {
                string local = child.Name.LocalName;
                int dot = local.IndexOf('.');
                if (dot >= 0)
                {
                    PropertyInfo info = XamlValues.FindProperty(obj.GetType(), local.Substring(dot + 1));
                    foreach (XElement item in child.Elements()) AddItem(obj, info, item);
                }
                else
                {
                    var content = obj.GetType().GetCustomAttribute<ContentPropertyAttribute>(true);
                    AddItem(obj, XamlValues.FindProperty(obj.GetType(), content.Name), child);
                }
            }
        }

        private void AddItem(object obj, PropertyInfo info, XElement child)
        {
            object item = Create(child);
            object holder = info.GetValue(obj);
            if (holder is ResourceDictionary)
                ((ResourceDictionary)holder)[(string)child.Attribute(XName.Get("Key", Xaml)) ?? (string)child.Attribute(XName.Get("Name", Xaml))] = item;
            else if (holder is IList)
                ((IList)holder).Add(item);
            else
                info.SetValue(obj, item);
        }

        private void SetMember(object obj, string name, string value)
        {
            int dot = name.IndexOf('.');
            if (dot >= 0)
            {
                MethodInfo setter = XamlValues.FindStubType(name.Substring(0, dot))
                    .GetMethod("Set" + name.Substring(dot + 1), BindingFlags.Public | BindingFlags.Static);
                setter.Invoke(null, new[] { obj, XamlValues.FromString(value, setter.GetParameters()[1].ParameterType) });
                return;
            }
            EventInfo ev = obj.GetType().GetEvent(name);
            if (ev != null)
            {
                MethodInfo handler = component.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                ev.AddEventHandler(obj, Delegate.CreateDelegate(ev.EventHandlerType, component, handler));
                return;
            }
            if (value.StartsWith("{", StringComparison.Ordinal))
            {
                object provided = ProvideValue(value);
                if (provided is Binding)
                {
                    FieldInfo field = obj.GetType().GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                    ((FrameworkElement)obj).SetBinding((DependencyProperty)field.GetValue(null), (Binding)provided);
                }
                else XamlValues.FindProperty(obj.GetType(), name).SetValue(obj, provided);
                return;
            }
            PropertyInfo info = XamlValues.FindProperty(obj.GetType(), name)
                ?? throw new InvalidOperationException("No property " + name + " on " + obj.GetType().Name);
            info.SetValue(obj, XamlValues.FromString(value, info.PropertyType));
        }

        /// <summary>{StaticResource Key} or {Binding Path, Mode=..., Source={...}, Converter={...}}.</summary>
        private object ProvideValue(string text)
        {
            text = text.Trim();
            text = text.Substring(1, text.Length - 2).Trim();
            int space = text.IndexOf(' ');
            string kind = space < 0 ? text : text.Substring(0, space);
            var args = new List<string>();
            int depth = 0, start = space + 1;
            for (int i = start; space >= 0 && i <= text.Length; i++)
            {
                if (i == text.Length || (text[i] == ',' && depth == 0)) { args.Add(text.Substring(start, i - start).Trim()); start = i + 1; }
                else if (text[i] == '{') depth++;
                else if (text[i] == '}') depth--;
            }
            if (kind == "StaticResource") return FindResource(args[0]);
            if (kind != "Binding") throw new InvalidOperationException("Unknown markup extension " + kind);
            var binding = new Binding();
            foreach (string arg in args)
            {
                int eq = arg.IndexOf('=');
                if (eq < 0) { binding.Path = new PropertyPath(arg); continue; }
                string key = arg.Substring(0, eq).Trim(), val = arg.Substring(eq + 1).Trim();
                object provided = val.StartsWith("{", StringComparison.Ordinal) ? ProvideValue(val) : val;
                // Only Path, Mode, Source and Converter are read; any other key, such as
                // ElementName or ConverterParameter, which Silverlight honours, is skipped without
                // error.
                switch (key)
                {
                    case "Path": binding.Path = new PropertyPath(val); break;
                    case "Mode": binding.Mode = (BindingMode)Enum.Parse(typeof(BindingMode), val); break;
                    case "Source": binding.Source = provided; break;
                    case "Converter": binding.Converter = (IValueConverter)provided; break;
                }
            }
            return binding;
        }

        /// <summary>
        /// Only the component's own Resources and then the application's are searched; Silverlight
        /// also looks in the Resources of the elements that enclose the one being parsed.
        /// </summary>
        private object FindResource(string key)
        {
            object found;
            var element = component as FrameworkElement;
            if (element != null && element.Resources.TryGetValue(key, out found)) return found;
            if (Application.Current.Resources.TryGetValue(key, out found)) return found;
            throw new InvalidOperationException("No resource " + key);
        }
    }
}
