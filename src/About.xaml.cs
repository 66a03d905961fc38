/*
 * Shows the running assembly's version and a fixed code in two labels; the OK button just closes
 * the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace PP54LayoutEditor
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About : Window
    {
        public About()
        {
            // get application version and sapcode
            var asm = System.Reflection.Assembly.GetExecutingAssembly();
            var assemblyName = asm.GetName();
            var version = assemblyName.Version.ToString();
            var sapCode = "01SW0000000383";           

            // The labels exist only after InitializeComponent, so they are filled below it.
            InitializeComponent();

            // fill labels
            labelAppVersion.Content = "Application Release: " + version;
            labelSapCode.Content = "Sap Code: " + sapCode;
        }


        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
