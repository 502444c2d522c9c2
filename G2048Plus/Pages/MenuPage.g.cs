#pragma warning disable 1591

namespace G2048Plus.Pages {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    
    
    public partial class MenuPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Media.Animation.Storyboard LoadAnimation;
        
        internal System.Windows.Media.Animation.Storyboard FastLoadAnimation;
        
        internal System.Windows.Controls.Button MenuB1;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Windows", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/G2048Plus;component/Pages/MenuPage.xaml", System.UriKind.Relative));
            this.LoadAnimation = ((System.Windows.Media.Animation.Storyboard)(this.FindName("LoadAnimation")));
            this.FastLoadAnimation = ((System.Windows.Media.Animation.Storyboard)(this.FindName("FastLoadAnimation")));
            this.MenuB1 = ((System.Windows.Controls.Button)(this.FindName("MenuB1")));
        }
    }
}

#pragma warning restore 1591
