using G2048Plus.Resources;

namespace G2048Plus
{
    /// <summary>
    /// Обеспечивает доступ к строковым ресурсам.
    /// </summary>
    public class LocalizedStrings
    {
        /// <summary>
        /// An instance property over a static field, so XAML can bind to it and every instance
        /// shares one resource object.
        /// </summary>
        public AppResources LocalizedResources { get { return _localizedResources; } }

        private static AppResources _localizedResources = new AppResources();
    }
}
