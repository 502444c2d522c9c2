// Stand-in for the Windows Phone 8 host: pages and the frame's navigation, the Pivot, the app's
// lifetime service, the system tasks (written to standard output), IsolatedStorageSettings and the
// store, which knows no paid licence. No drawing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace System.Windows.Navigation
{
    public enum NavigationMode { New, Back, Forward, Refresh, Reset }

    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(NavigationMode mode) { NavigationMode = mode; }
        public NavigationMode NavigationMode { get; private set; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        internal NavigationFailedEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; private set; }
    }

    public sealed class JournalEntry
    {
        internal JournalEntry(Uri source, PhoneApplicationPage page) { Source = source; Page = page; }
        public Uri Source { get; private set; }
        internal PhoneApplicationPage Page { get; private set; }
    }

    public sealed class NavigationContext
    {
        internal NavigationContext(IDictionary<string, string> queryString) { QueryString = queryString; }
        public IDictionary<string, string> QueryString { get; private set; }
    }

    public sealed class NavigationService
    {
        private readonly PhoneApplicationFrame frame;
        internal NavigationService(PhoneApplicationFrame frame) { this.frame = frame; }
        public bool Navigate(Uri source) { return frame.Navigate(source); }
        public void GoBack() { frame.GoBack(); }
        public JournalEntry RemoveBackEntry() { return frame.RemoveBackEntry(); }
    }
}

namespace System.Windows.Controls
{
    public class Page : UserControl
    {
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; internal set; }
        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e) { }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page
    {
        public event EventHandler<CancelEventArgs> BackKeyPress;

        /// <summary>What the hardware Back key does first: raises BackKeyPress and tells whether it was cancelled (start program).</summary>
        public bool RaiseBackKeyPress()
        {
            var args = new CancelEventArgs();
            if (BackKeyPress != null) BackKeyPress(this, args);
            return args.Cancel;
        }
    }

    /// <summary>
    /// Creates the page that the XAML's x:Class names, keeps the old one on the back stack and calls
    /// the navigation overrides; everything happens before the call returns.
    /// </summary>
    public class PhoneApplicationFrame : ContentControl
    {
        private readonly List<JournalEntry> backStack = new List<JournalEntry>();
        private Uri current;

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public bool Navigate(Uri source)
        {
            PhoneApplicationPage page = CreatePage(source);
            var old = Content as PhoneApplicationPage;
            if (old != null) backStack.Add(new JournalEntry(current, old));
            Show(page, source, NavigationMode.New);
            return true;
        }

        public void GoBack()
        {
            if (backStack.Count == 0) throw new InvalidOperationException("No entry in the back stack.");
            JournalEntry entry = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            Show(entry.Page, entry.Source, NavigationMode.Back);
        }

        public JournalEntry RemoveBackEntry()
        {
            if (backStack.Count == 0) return null;
            JournalEntry entry = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            return entry;
        }

        public bool CanGoBack { get { return backStack.Count > 0; } }

        /// <summary>The app leaves the screen (start program): the page is navigated from.</summary>
        public void Deactivate()
        {
            var page = Content as PhoneApplicationPage;
            if (page != null) page.OnNavigatedFrom(new NavigationEventArgs(NavigationMode.New));
        }

        /// <summary>The app comes back after tombstoning (start program): its current page is created anew and navigated back to.</summary>
        public void Activate()
        {
            // Only the current page is created anew; the back stack keeps the same page objects,
            // where a tombstoned app on the phone creates them anew on going back.
            if (current != null) Show(CreatePage(current), current, NavigationMode.Back);
        }

        private PhoneApplicationPage CreatePage(Uri source)
        {
            string s = source.OriginalString;
            int q = s.IndexOf('?');
            Assembly asm = Application.Current.GetType().Assembly;
            try
            {
                string type = XamlLoader.Read(asm, (q < 0 ? s : s.Substring(0, q)).TrimStart('/')).Attribute(XName("Class")).Value;
                var page = (PhoneApplicationPage)Activator.CreateInstance(asm.GetType(type, true));
                var query = new Dictionary<string, string>();
                if (q >= 0)
                    foreach (string pair in s.Substring(q + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                        query[pair.Split('=')[0]] = pair.Contains("=") ? pair.Substring(pair.IndexOf('=') + 1) : "";
                page.NavigationContext = new NavigationContext(query);
                page.NavigationService = new NavigationService(this);
                return page;
            }
            catch (Exception ex)
            {
                Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                // The exception always leaves Navigate or Activate after this event; this
                // NavigationFailedEventArgs has no Handled flag, which on the phone lets a handler
                // mark the failure as handled.
                if (NavigationFailed != null) NavigationFailed(this, new NavigationFailedEventArgs(inner));
                ExceptionDispatchInfo.Capture(inner).Throw();
                throw;
            }
        }

        private static System.Xml.Linq.XName XName(string name) { return System.Xml.Linq.XName.Get(name, XamlLoader.Xaml); }

        private void Show(PhoneApplicationPage page, Uri source, NavigationMode mode)
        {
            var old = Content as PhoneApplicationPage;
            current = source;
            Content = page;
            var args = new NavigationEventArgs(mode);
            if (old != null) old.OnNavigatedFrom(args);
            if (Navigated != null) Navigated(this, args);
            page.OnNavigatedTo(args);
        }
    }

    [ContentProperty("Items")]
    public class Pivot : Control
    {
        public Pivot() { Items = new UIElementCollection(this); }
        public UIElementCollection Items { get; private set; }
    }

    public class PivotItem : ContentControl
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(PivotItem), null);
        public object Header { get { return GetValue(HeaderProperty); } set { SetValue(HeaderProperty, value); } }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }

    public class ActivatedEventArgs : EventArgs
    {
        internal ActivatedEventArgs(bool preserved) { IsApplicationInstancePreserved = preserved; }
        public bool IsApplicationInstancePreserved { get; private set; }
    }

    /// <summary>The app's lifetime events; the start program raises them as the phone would.</summary>
    public class PhoneApplicationService
    {
        public PhoneApplicationService() { Current = this; }

        public static PhoneApplicationService Current { get; private set; }
        /// <summary>
        /// Only stored: setting Disabled keeps nothing running under the lock screen as it would on
        /// the phone.
        /// </summary>
        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        public void RaiseLaunching() { if (Launching != null) Launching(this, new LaunchingEventArgs()); }
        public void RaiseActivated(bool preserved) { if (Activated != null) Activated(this, new ActivatedEventArgs(preserved)); }
        public void RaiseDeactivated() { if (Deactivated != null) Deactivated(this, new DeactivatedEventArgs()); }
        public void RaiseClosing() { if (Closing != null) Closing(this, new ClosingEventArgs()); }
    }
}

namespace Microsoft.Phone.Tasks
{
    /// <summary>Shows the e-mail composer: here, writes what it would show to standard output.</summary>
    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public void Show() { Console.WriteLine("[EmailComposeTask] To: " + To + "\n[EmailComposeTask] Subject: " + Subject + "\n[EmailComposeTask] Body: " + Body); }
    }

    public class ShareStatusTask
    {
        public string Status { get; set; }
        public void Show() { Console.WriteLine("[ShareStatusTask] Status: " + Status); }
    }

    public class MarketplaceReviewTask
    {
        public void Show() { Console.WriteLine("[MarketplaceReviewTask] the store's review page for this app"); }
    }
}

namespace System.IO.IsolatedStorage
{
    /// <summary>A dictionary kept in the file "__ApplicationSettings" of the app's isolated storage: read on first use, written by Save.</summary>
    public sealed class IsolatedStorageSettings
    {
        private const string FileName = "__ApplicationSettings";
        private static IsolatedStorageSettings applicationSettings;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings
        {
            get { return applicationSettings ?? (applicationSettings = Load()); }
        }

        public object this[string key] { get { return values[key]; } set { values[key] = value; } }
        public bool Contains(string key) { return values.ContainsKey(key); }
        public bool Remove(string key) { return values.Remove(key); }

        /// <summary>
        /// Nothing calls Save on its own here, unlike the phone, which also saves these settings
        /// when the app closes.
        /// </summary>
        public void Save()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            using (var writer = new BinaryWriter(new IsolatedStorageFileStream(FileName, FileMode.Create, store)))
            {
                writer.Write(values.Count);
                foreach (var pair in values)
                {
                    writer.Write(pair.Key);
                    if (pair.Value is bool) { writer.Write('b'); writer.Write((bool)pair.Value); }
                    else if (pair.Value is int) { writer.Write('i'); writer.Write((int)pair.Value); }
                    else { writer.Write('s'); writer.Write(Convert.ToString(pair.Value)); }
                }
            }
        }

        private static IsolatedStorageSettings Load()
        {
            var settings = new IsolatedStorageSettings();
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            if (!store.FileExists(FileName)) return settings;
            using (var reader = new BinaryReader(new IsolatedStorageFileStream(FileName, FileMode.Open, store)))
            {
                for (int n = reader.ReadInt32(); n > 0; n--)
                {
                    string key = reader.ReadString();
                    char type = reader.ReadChar();
                    settings.values[key] = type == 'b' ? reader.ReadBoolean() : type == 'i' ? (object)reader.ReadInt32() : reader.ReadString();
                }
            }
            return settings;
        }
    }
}

namespace Windows.ApplicationModel.Store
{
    public sealed class ProductLicense
    {
        public bool IsActive { get; internal set; }
    }

    /// <summary>Every product's licence is inactive: the store here sells nothing.</summary>
    public sealed class ProductLicenseCollection
    {
        private readonly Dictionary<string, ProductLicense> licenses = new Dictionary<string, ProductLicense>();

        public ProductLicense this[string productId]
        {
            get
            {
                ProductLicense license;
                // An unknown product ID gets a new inactive licence here, where the phone's
                // collection holds only the app's listed products and throws for any other key.
                if (!licenses.TryGetValue(productId, out license)) licenses[productId] = license = new ProductLicense();
                return license;
            }
        }
    }

    public sealed class LicenseInformation
    {
        public ProductLicenseCollection ProductLicenses { get; } = new ProductLicenseCollection();

        /// <summary>For tests only: makes the product's licence active. Nothing in the app or the start program calls it.</summary>
        public void ActivateForTest(string productId) { ProductLicenses[productId].IsActive = true; }
    }

    public static class CurrentApp
    {
        public static LicenseInformation LicenseInformation { get; } = new LicenseInformation();

        /// <summary>Asks the store for the product; the store answers that nothing was bought.</summary>
        public static Task<string> RequestProductPurchaseAsync(string productId, bool includeReceipt)
        {
            Console.WriteLine("[Store] purchase of " + productId + " requested: not bought");
            // includeReceipt is ignored and no receipt is returned; the licence stays inactive
            // afterwards.
            return Task.FromResult("");
        }
    }
}
