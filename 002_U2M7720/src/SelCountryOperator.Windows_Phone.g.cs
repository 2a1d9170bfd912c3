#pragma warning disable 1591

namespace U2M7720 {
    
    
    public partial class SelCountryOperator : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Canvas LayoutRoot;
        
        internal System.Windows.Controls.Canvas LayoutSubRoot;
        
        internal System.Windows.Controls.Grid LayoutRoot1;
        
        internal System.Windows.Controls.StackPanel TitlePanel;
        
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        
        internal System.Windows.Controls.TextBlock PageTitle;
        
        internal System.Windows.Controls.Grid ContentGrid;
        
        internal System.Windows.Controls.Canvas ConnectionDescriptionCanvas;
        
        internal System.Windows.Controls.StackPanel StackPanel1;
        
        internal System.Windows.Controls.TextBlock ConnectionDescription;
        
        internal System.Windows.Controls.TextBlock ConfigureOperator;
        
        internal System.Windows.Controls.TextBlock ConfigFinished;
        
        internal System.Windows.Controls.Canvas ConnectionSettingCanvas;
        
        internal System.Windows.Controls.ProgressBar progressbar;
        
        internal System.Windows.Controls.Canvas ContinueDiscriptionCanvas;
        
        internal System.Windows.Controls.TextBlock ContinueDiscription;
        
        internal System.Windows.Controls.Canvas DiscriptionCanvas;
        
        internal System.Windows.Controls.TextBlock RestartDevice;
        
        internal System.Windows.Controls.TextBlock NotConsistent;
        
        internal System.Windows.Controls.Canvas ButtonAreaCanvas;
        
        internal System.Windows.Shapes.Rectangle ButtonRect;
        
        internal System.Windows.Controls.Button Later;
        
        internal System.Windows.Controls.Button Restart;
        
        internal System.Windows.Controls.Button Done;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/U2M7720;component/SelCountryOperator.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Canvas)(this.FindName("LayoutRoot")));
            this.LayoutSubRoot = ((System.Windows.Controls.Canvas)(this.FindName("LayoutSubRoot")));
            this.LayoutRoot1 = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot1")));
            this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
            this.ApplicationTitle = ((System.Windows.Controls.TextBlock)(this.FindName("ApplicationTitle")));
            this.PageTitle = ((System.Windows.Controls.TextBlock)(this.FindName("PageTitle")));
            this.ContentGrid = ((System.Windows.Controls.Grid)(this.FindName("ContentGrid")));
            this.ConnectionDescriptionCanvas = ((System.Windows.Controls.Canvas)(this.FindName("ConnectionDescriptionCanvas")));
            this.StackPanel1 = ((System.Windows.Controls.StackPanel)(this.FindName("StackPanel1")));
            this.ConnectionDescription = ((System.Windows.Controls.TextBlock)(this.FindName("ConnectionDescription")));
            this.ConfigureOperator = ((System.Windows.Controls.TextBlock)(this.FindName("ConfigureOperator")));
            this.ConfigFinished = ((System.Windows.Controls.TextBlock)(this.FindName("ConfigFinished")));
            this.ConnectionSettingCanvas = ((System.Windows.Controls.Canvas)(this.FindName("ConnectionSettingCanvas")));
            this.progressbar = ((System.Windows.Controls.ProgressBar)(this.FindName("progressbar")));
            this.ContinueDiscriptionCanvas = ((System.Windows.Controls.Canvas)(this.FindName("ContinueDiscriptionCanvas")));
            this.ContinueDiscription = ((System.Windows.Controls.TextBlock)(this.FindName("ContinueDiscription")));
            this.DiscriptionCanvas = ((System.Windows.Controls.Canvas)(this.FindName("DiscriptionCanvas")));
            this.RestartDevice = ((System.Windows.Controls.TextBlock)(this.FindName("RestartDevice")));
            this.NotConsistent = ((System.Windows.Controls.TextBlock)(this.FindName("NotConsistent")));
            this.ButtonAreaCanvas = ((System.Windows.Controls.Canvas)(this.FindName("ButtonAreaCanvas")));
            this.ButtonRect = ((System.Windows.Shapes.Rectangle)(this.FindName("ButtonRect")));
            this.Later = ((System.Windows.Controls.Button)(this.FindName("Later")));
            this.Restart = ((System.Windows.Controls.Button)(this.FindName("Restart")));
            this.Done = ((System.Windows.Controls.Button)(this.FindName("Done")));
        }
    }
}

#pragma warning restore 1591
