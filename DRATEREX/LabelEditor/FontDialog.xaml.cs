/*
 * Wraps the shared font tab in a dialog: the Font property passes straight through to the tab's
 * GetFont and SetFont, and OK closes the dialog with a true result.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATEREX.LabelEditor
{
    /// <summary>
    /// Interaction logic for FontDialog.xaml
    /// </summary>
    public partial class FontDialog : Window
    {
        public FontDialog()
        {
            InitializeComponent();
        }

        public Neodynamic.SDK.Printing.Font Font
        {
            get
            {
                return fontTab.GetFont();
            }
            set
            {
                fontTab.SetFont(value);
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
