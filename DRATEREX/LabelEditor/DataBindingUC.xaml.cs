/*
 * A user control that holds a binding field and a format string as text, with an option to hide
 * the format-string controls.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATEREX.LabelEditor
{
    public partial class DataBindingUC : UserControl
    {
        public DataBindingUC()
        {
            InitializeComponent();
        }

        public string BindingData
        {
            get
            {
                // The getter trims but the setter stores the value as given, so setting " Name "
                // reads back as "Name".
                return this.bindingFieldTB.Text.Trim();
            }

            set
            {
                this.bindingFieldTB.Text = value;
            }
        }

        public string ItemDataFieldFormatString
        {
            get
            {
                return this.itemDataFieldFormatStringTB.Text.Trim();
            }

            set
            {
                this.itemDataFieldFormatStringTB.Text = value;
            }
        }

        /// <summary>
        /// Collapsed frees the layout space as well as hiding the controls, and
        /// ItemDataFieldFormatString can still be read and set afterwards.
        /// </summary>
        internal void CollapseStringFormat()
        {
            this.itemDataFieldFormatStringTB.Visibility = Visibility.Collapsed;
            this.formatStringTB.Visibility = Visibility.Collapsed;
        }
    }
}
