/*
 * Exposes an item's comments, print-as-graphic flag and cache ID as properties over the form's
 * controls, reading and writing them directly with no conversion.
 */
using System.Windows.Controls;

namespace DRATEREX.LabelEditor
{
    /// <summary>
    /// Interaction logic for GeneralUC.xaml
    /// </summary>
    public partial class GeneralUC : UserControl
    {
        public GeneralUC()
        {
            InitializeComponent();
        }

        public string ItemComments
        {
            get
            {
                return commentsTB.Text;
            }
            set
            {
                commentsTB.Text = value;
            }
        }

        public bool PrintAsGraphic
        {
            get
            {
                // An unset (null) check state reads as false.
                return printAsGraphicCHB.IsChecked == true;
            }
            set
            {
                printAsGraphicCHB.IsChecked = value;
            }
        }

        public string CacheID
        {
            get
            {
                return cacheIdTB.Text;
            }
            set
            {
                cacheIdTB.Text = value;
            }
        }

        /// <summary>
        /// False leaves the cache ID shown but read-only.
        /// </summary>
        public bool EnableCustomCacheID
        {
            get
            {
                // Editable and IsReadOnly are kept as opposites, so this reads back what the
                // setter was given.
                return !cacheIdTB.IsReadOnly;
            }
            set
            {
                cacheIdTB.IsReadOnly = !value;
            }
        }
    }
}
