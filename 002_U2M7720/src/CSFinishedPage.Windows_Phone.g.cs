#pragma warning disable 1591

namespace U2M7720 {
    
    
    public partial class CSFinishedPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Canvas LayoutRoot;
        
        internal System.Windows.Controls.Canvas LayoutSubRoot;
        
        internal System.Windows.Controls.Grid LayoutRoot1;
        
        internal System.Windows.Controls.StackPanel TitlePanel;
        
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        
        internal System.Windows.Controls.TextBlock PageTitle;
        
        internal System.Windows.Controls.Grid ContentGrid;
        
        internal System.Windows.Controls.Canvas ConnectionDescriptionCanvas;
        
        internal System.Windows.Controls.StackPanel StackPanel1;
        
        internal System.Windows.Controls.TextBlock ConfigFinished;
        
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
    }
}

#pragma warning restore 1591
