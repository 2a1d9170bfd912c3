#pragma warning disable 1591

namespace U2M7720 {
    
    
    public partial class DatabaseUpdate : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.StackPanel TitlePanel;
        
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        
        internal System.Windows.Controls.TextBlock PageTitle;
        
        internal System.Windows.Controls.Grid ContentGrid;
        
        internal System.Windows.Controls.Canvas Canvas1;
        
        internal System.Windows.Controls.TextBlock Updateoptions;
        
        internal System.Windows.Controls.RadioButton RadioButton1;
        
        internal System.Windows.Controls.TextBlock RadioButton1TextBlock;
        
        internal System.Windows.Controls.RadioButton RadioButton2;
        
        internal System.Windows.Controls.TextBlock RadioButton2TextBlock;
        
        internal System.Windows.Controls.Button BtnDBupdateManually;
    }
}

#pragma warning restore 1591
