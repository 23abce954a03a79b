/*
 * Reads and writes an item's width, height and rotation through text boxes and a slider, and lets
 * the caller hide the rotation controls or limit rotation to right angles.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATEREX.LabelEditor
{
    /// <summary>
    /// Interaction logic for SizeUC.xaml
    /// </summary>
    public partial class SizeUC : UserControl
    {
        public SizeUC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Blank or non-numeric text reads as 0, as in PositionUC.
        /// </summary>
        public double ItemWidth
        {
            get
            {
                double width;
                return double.TryParse(itemWidthTB.Text, out width) ? width : 0;
            }
            set
            {
                itemWidthTB.Text = value.ToString();
            }
        }

        public double ItemHeight
        {
            get
            {
                double height;
                return double.TryParse(itemHeightTB.Text, out height) ? height : 0;
            }
            set
            {
                itemHeightTB.Text = value.ToString();
            }
        }

        public int ItemRotationAngle
        {
            get
            {
                // The cast drops any fraction the slider holds, so 89.7 becomes 89.
                return (int)rotationAngleSlider.Value;
            }
            set
            {
                rotationAngleSlider.Value = value;
            }
        }

        public Visibility RotationAngleVisibility
        {
            get
            {
                return rotationAngleSlider.Visibility;
            }
            set
            {
                // The slider and its caption are shown or hidden together, and the getter reports
                // the slider's state only.
                rotationAngleSlider.Visibility = rotationAngleTB.Visibility = value;
            }
        }

        /// <summary>
        /// True makes the rotation move in steps of 90°, up to 270°.
        /// </summary>
        public bool Enable90DegreeSlider
        {
            get
            {
                return rotationAngleSlider.IsSnapToTickEnabled;
            }
            set
            {
                rotationAngleSlider.IsSnapToTickEnabled = value;
                // A tick every 90 degrees gives the snap points; when turned off, the step goes
                // back to 1 degree.
                rotationAngleSlider.TickFrequency = value ? 90 : 1;
                // Lowering the maximum makes the slider coerce a larger value down, so an angle of
                // 300 becomes 270 when right-angle mode is turned on.
                rotationAngleSlider.Maximum = value ? 270 : 359;
            }
        }
    }
}
