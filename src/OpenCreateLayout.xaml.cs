using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using PP54LayoutEditor.DataType;
using PP54LayoutEditor.Model;
using PP54LayoutEditor.Parser;

namespace PP54LayoutEditor
{
    /// <summary>
    /// Interaction logic for OpenCreateLayout.xaml
    /// </summary>
    public partial class OpenCreateLayout : Window
    {
        public ObservableCollection<LayoutMeasureUnit> comboContentMeasureUnit { get; set; }
        public PP54LayoutData ppld;
        public string filename;

        /// <summary>
        /// Item order matters: index 0 is mm (Hash) and index 1 is dot (At), which the unit switch
        /// in ButtonSelectLayout_Click relies on. Dot is preselected, so SelectedItem is never null
        /// when it is read later.
        /// </summary>
        private void InitPropertiesDataValues()
        {
            comboContentMeasureUnit = new ObservableCollection<LayoutMeasureUnit>();
            comboContentMeasureUnit.Add(new LayoutMeasureUnit() { Value = SeparatorTypeEnum.Hash, Description = "mm" });
            comboContentMeasureUnit.Add(new LayoutMeasureUnit() { Value = SeparatorTypeEnum.At, Description = "dot" });
            comboBoxMeasureUnit.ItemsSource = comboContentMeasureUnit;
            comboBoxMeasureUnit.SelectedIndex = 1;
        }

        public OpenCreateLayout(bool CreateLayout)
        {
            InitializeComponent();
            // Must run after InitializeComponent because it uses comboBoxMeasureUnit.
            InitPropertiesDataValues();
            // Checking a radio button raises its Checked handler, which sets which controls are
            // enabled for that mode.
            if (CreateLayout == true)
            {
                RadioCreateLayout.IsChecked = true;
            }
            else
            {
                RadioOpenLayout.IsChecked = true;
            }
        }

        private void RadioCreateLayout_Checked(object sender, RoutedEventArgs e)
        {
            if (RadioCreateLayout.IsChecked == true)
            {
                ButtonSelectLayout.IsEnabled = false;
                textBoxValueLayoutPath.IsEnabled = false;
                textBoxValueLayoutNumber.IsEnabled = true;
                textBoxValueLayoutVersion.IsEnabled = true;
                ButtonOpenLayout.Visibility = System.Windows.Visibility.Hidden;
                ButtonCreateLayout.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void RadioOpenLayout_Checked(object sender, RoutedEventArgs e)
        {
            if (RadioOpenLayout.IsChecked == true)
            {
                ButtonSelectLayout.IsEnabled = true;
                textBoxValueLayoutPath.IsEnabled = true;
                textBoxValueLayoutNumber.IsEnabled = false;
                textBoxValueLayoutVersion.IsEnabled = false;
                ButtonOpenLayout.Visibility = System.Windows.Visibility.Visible;
                ButtonCreateLayout.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Opening relies on ButtonSelectLayout_Click having already filled LayoutProperties. Only
        /// the file it parsed, whose path the path box still shows, is opened.
        /// </summary>
        private void ButtonOpenLayout_Click(object sender, RoutedEventArgs e)
        {
            if (ppld == null || filename != textBoxValueLayoutPath.Text)
            {
                MessageBox.Show("Select a layout file with the ... button", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            // open the specified layout and return
            DialogResult = true;
            Close();
        }

        private void ButtonCreateLayout_Click(object sender, RoutedEventArgs e)
        {
            // check data and return
            int numberValue = 0;
            int versionValue = 0;
            // check number value
            // The value must be a number in the 00–99 range. On rejection the dialog stays open so
            // the user can correct the value.
            if (!int.TryParse(textBoxValueLayoutNumber.Text, out numberValue) || numberValue < 0 || numberValue > 99)
            {
                MessageBox.Show("The Layout number value must be 00...99", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            else
            {
                LayoutProperties.LayoutNumber = numberValue;
            }
            // Same rule as for the number.
            if (!int.TryParse(textBoxValueLayoutVersion.Text, out versionValue) || versionValue < 0 || versionValue > 99)
            {
                MessageBox.Show("The Layout version value must be 00...99", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            else
            {
                LayoutProperties.LayoutVersion = versionValue;
            }
            // The measure unit is stored once number and version are accepted.
            LayoutProperties.LayoutMeasureUnit = ((LayoutMeasureUnit)comboBoxMeasureUnit.SelectedItem).Value;

            DialogResult = true;
            Close();
        }

        private void ButtonSelectLayout_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog op = new OpenFileDialog();
            op.Filter = "Layout file (*.lyt)|*.lyt|All files (*.*)|*.*";
            op.Title = "Select Layout file";
            op.Multiselect = false;
            op.FilterIndex = 1;
            op.CheckFileExists = true;
            if (op.ShowDialog() == true)
            {
                // parse the selecte file
                PP54LayoutData parsedLayout = new PP54LayoutData();

                // read all file to string
                string fileContent;
                try
                {
                    fileContent = System.IO.File.ReadAllText(op.FileName);
                }
                catch (System.Exception ex) when (ex is System.IO.IOException || ex is System.UnauthorizedAccessException)
                {
                    MessageBox.Show("Unable to read the selected file", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                // If the file cannot be read or its content is not recognised, the dialog stays
                // open and the path, ppld and LayoutProperties are left untouched.
                if (!parsedLayout.ParseFromPrinterTextFile(fileContent))
                {
                    MessageBox.Show("Unable to recognize the selected file", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                filename = op.FileName;
                ppld = parsedLayout;
                textBoxValueLayoutPath.Text = filename;
                // set unit 
                switch (ppld.SeparatorType)
                {
                    case SeparatorTypeEnum.Hash:
                        comboBoxMeasureUnit.SelectedIndex = 0;
                        break;
                    case SeparatorTypeEnum.At:
                        comboBoxMeasureUnit.SelectedIndex = 1;
                        break;
                    default:
                        break;
                }
                // Leading zeros are removed for display, for example "07" becomes "7", and "00"
                // becomes "0". The stored values are parsed from the file's own text.
                textBoxValueLayoutNumber.Text = ppld.Number.TrimStart('0').PadLeft(1, '0');
                textBoxValueLayoutVersion.Text = ppld.Version.TrimStart('0').PadLeft(1, '0');

                // Unlike creation, there is no 0–99 check here; the values come straight from the
                // parsed file.
                int numberValue = 0;
                int versionValue = 0;
                // check number value
                if (int.TryParse(ppld.Number, out numberValue))
                {
                    LayoutProperties.LayoutNumber = numberValue;
                }
                if (int.TryParse(ppld.Version, out versionValue))
                {
                    LayoutProperties.LayoutVersion = versionValue;
                }
                // SelectedItem reflects the unit chosen from the file, or the earlier selection
                // for an unknown separator.
                LayoutProperties.LayoutMeasureUnit = ((LayoutMeasureUnit)comboBoxMeasureUnit.SelectedItem).Value;
            }
        }
    }
}
