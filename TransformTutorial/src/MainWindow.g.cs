#pragma warning disable 1591

namespace TransformTutorial {
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        
        #line 17 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid bCloseGrid;
        
        #line default
        #line hidden
        
        
        #line 28 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid txtGrid;
        
        #line default
        #line hidden
        
        
        #line 29 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock myText;
        
        #line default
        #line hidden
        
        
        #line 42 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Image myCheck;
        
        #line default
        #line hidden
        
        
        #line 51 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Image myUncheck;
        
        #line default
        #line hidden
        
        
        #line 68 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock myTxt2;
        
        #line default
        #line hidden
        
        
        #line 74 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid myMediaPack;
        
        #line default
        #line hidden
        
        
        #line 75 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.MediaElement myMedia;
        
        #line default
        #line hidden
        
        
        #line 82 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Image iconReplay;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/TransformTutorial;component/mainwindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\MainWindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.bCloseGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.txtGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.myText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 4:
            this.myCheck = ((System.Windows.Controls.Image)(target));
            
            #line 42 "..\..\MainWindow.xaml"
            this.myCheck.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.myCheck_MouseLeftButtonDown_1);
            
            #line default
            #line hidden
            
            #line 43 "..\..\MainWindow.xaml"
            this.myCheck.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.myCheck_MouseLeftButtonUp_1);
            
            #line default
            #line hidden
            
            #line 44 "..\..\MainWindow.xaml"
            this.myCheck.MouseLeave += new System.Windows.Input.MouseEventHandler(this.myCheck_MouseLeave_1);
            
            #line default
            #line hidden
            return;
            case 5:
            this.myUncheck = ((System.Windows.Controls.Image)(target));
            
            #line 51 "..\..\MainWindow.xaml"
            this.myUncheck.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.myUncheck_MouseLeftButtonDown_1);
            
            #line default
            #line hidden
            
            #line 52 "..\..\MainWindow.xaml"
            this.myUncheck.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.myUncheck_MouseLeftButtonUp_1);
            
            #line default
            #line hidden
            
            #line 53 "..\..\MainWindow.xaml"
            this.myUncheck.MouseLeave += new System.Windows.Input.MouseEventHandler(this.myUncheck_MouseLeave_1);
            
            #line default
            #line hidden
            return;
            case 6:
            this.myTxt2 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 7:
            this.myMediaPack = ((System.Windows.Controls.Grid)(target));
            return;
            case 8:
            this.myMedia = ((System.Windows.Controls.MediaElement)(target));
            return;
            case 9:
            this.iconReplay = ((System.Windows.Controls.Image)(target));
            
            #line 82 "..\..\MainWindow.xaml"
            this.iconReplay.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.iconReplay_MouseLeftButtonDown_1);
            
            #line default
            #line hidden
            
            #line 83 "..\..\MainWindow.xaml"
            this.iconReplay.MouseLeave += new System.Windows.Input.MouseEventHandler(this.iconReplay_MouseLeave_1);
            
            #line default
            #line hidden
            
            #line 84 "..\..\MainWindow.xaml"
            this.iconReplay.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.iconReplay_MouseLeftButtonUp_1);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
