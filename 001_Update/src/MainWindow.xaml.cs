namespace Update {
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window {
        
        /// <summary>
        /// The window closes as soon as it is built, so nothing stays on screen.
        /// </summary>
        public MainWindow() {
            InitializeComponent();
            Close();
        }
    }
}
