namespace Update {
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window {
        
        /// <summary>
        /// The window closes as soon as it is built, so nothing stays on screen.
        /// StartupUri then leaves it alone (it makes visible only a window not yet closed, so the
        /// Show-after-Close exception does not arise), and as the last window its Close ends the application.
        /// </summary>
        public MainWindow() {
            InitializeComponent();
            Close();
        }
    }
}
