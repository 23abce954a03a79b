/*
 * Shows and edits an item's X and Y position as text and exposes both as double properties.
 */
using System.Windows.Controls;

namespace DRATEREX.LabelEditor
{
    /// <summary>
    /// Interaction logic for PositionUC.xaml
    /// </summary>
    public partial class PositionUC : UserControl
    {
        public PositionUC()
        {
            InitializeComponent();
        }

        public double ItemX
        {
            get
            {
                double x;
                // Empty or unparseable text reads as 0 instead of throwing. The getter and setter
                // both use the current culture, so a value that is set parses back.
                return double.TryParse(itemXTB.Text, out x) ? x : 0;
            }
            set
            {
                itemXTB.Text = value.ToString();
            }
        }

        public double ItemY
        {
            get
            {
                double y;
                return double.TryParse(itemYTB.Text, out y) ? y : 0;
            }
            set
            {
                
                itemYTB.Text = value.ToString();
            }
        }

    }

}
