#pragma warning disable 1591

namespace G2048Plus.Pages {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    
    
    public partial class StatPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Media.Animation.Storyboard LoadAnimation;
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Grid Logo;
        
        internal Microsoft.Phone.Controls.Pivot Stat;
        
        internal System.Windows.Controls.Button StatB1;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Windows", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/G2048Plus;component/Pages/StatPage.xaml", System.UriKind.Relative));
            this.LoadAnimation = ((System.Windows.Media.Animation.Storyboard)(this.FindName("LoadAnimation")));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.Logo = ((System.Windows.Controls.Grid)(this.FindName("Logo")));
            this.Stat = ((Microsoft.Phone.Controls.Pivot)(this.FindName("Stat")));
            this.StatB1 = ((System.Windows.Controls.Button)(this.FindName("StatB1")));
        }
    }
}

#pragma warning restore 1591
