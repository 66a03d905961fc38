namespace PP54LayoutEditor {
    using System.Windows;
    
    
    /// <summary>
    /// Logique d'interaction pour App.xaml
    /// </summary>
    public partial class App : Application {
        
        /// <summary>
        /// Empty constructor. The first window comes from StartupUri in App.xaml.
        /// </summary>
        public App() {
        }
    }
}
