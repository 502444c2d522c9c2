#pragma warning disable 1591

namespace G2048Plus.Pages {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    
    
    public partial class GamePage : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Media.Animation.Storyboard LoadAnimation;
        
        internal System.Windows.Media.Animation.Storyboard EndScreenAnimation;
        
        internal System.Windows.Media.Animation.Storyboard ReloadAnimation;
        
        internal System.Windows.Media.Animation.Storyboard UndoAnimation;
        
        internal System.Windows.Controls.Grid ContentPanel;
        
        internal TileControl.Board xScore;
        
        internal TileControl.Board xBest;
        
        internal System.Windows.Controls.TextBlock xPlusEdition;
        
        internal System.Windows.Controls.TextBlock xUndo;
        
        internal System.Windows.Controls.Grid x4Field;
        
        internal System.Windows.Controls.Grid x5Field;
        
        internal System.Windows.Controls.Grid x6Field;
        
        internal System.Windows.Controls.Grid xField;
        
        internal System.Windows.Controls.Grid XEndScreen;
        
        internal System.Windows.Controls.StackPanel XEndScreenPanel;
        
        internal System.Windows.Controls.TextBlock XEndInfo;
        
        internal System.Windows.Controls.Button XEndB1;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Windows", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/G2048Plus;component/Pages/GamePage.xaml", System.UriKind.Relative));
            this.LoadAnimation = ((System.Windows.Media.Animation.Storyboard)(this.FindName("LoadAnimation")));
            this.EndScreenAnimation = ((System.Windows.Media.Animation.Storyboard)(this.FindName("EndScreenAnimation")));
            this.ReloadAnimation = ((System.Windows.Media.Animation.Storyboard)(this.FindName("ReloadAnimation")));
            this.UndoAnimation = ((System.Windows.Media.Animation.Storyboard)(this.FindName("UndoAnimation")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.xScore = ((TileControl.Board)(this.FindName("xScore")));
            this.xBest = ((TileControl.Board)(this.FindName("xBest")));
            this.xPlusEdition = ((System.Windows.Controls.TextBlock)(this.FindName("xPlusEdition")));
            this.xUndo = ((System.Windows.Controls.TextBlock)(this.FindName("xUndo")));
            this.x4Field = ((System.Windows.Controls.Grid)(this.FindName("x4Field")));
            this.x5Field = ((System.Windows.Controls.Grid)(this.FindName("x5Field")));
            this.x6Field = ((System.Windows.Controls.Grid)(this.FindName("x6Field")));
            this.xField = ((System.Windows.Controls.Grid)(this.FindName("xField")));
            this.XEndScreen = ((System.Windows.Controls.Grid)(this.FindName("XEndScreen")));
            this.XEndScreenPanel = ((System.Windows.Controls.StackPanel)(this.FindName("XEndScreenPanel")));
            this.XEndInfo = ((System.Windows.Controls.TextBlock)(this.FindName("XEndInfo")));
            this.XEndB1 = ((System.Windows.Controls.Button)(this.FindName("XEndB1")));
        }
    }
}

#pragma warning restore 1591
