/*
 * Edits the settings of a label image item in a WPF panel and shows a live preview. SetImageItem
 * takes a clone of the given item, copies its size, aspect-ratio lock, flip, rotation and
 * monochrome settings into the controls, renders the preview and then clears _init. After that,
 * each control handler writes its new value back to the clone and re-renders the preview through
 * ImageItemUtils.ConvertToBitmap. GetImageItem returns that edited clone. Choosing a file replaces
 * the item's Base64 source and shows it in the text area.
 */
using Neodynamic.SDK.Printing;
using Neodynamic.Windows.ThermalLabelEditor;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DRATEREX.LabelEditor
{
    /// <summary>
    /// Interaction logic for PictureUC.xaml
    /// </summary>
    public partial class PictureUC : UserControl
    {
        /// <summary>
        /// The clone that the handlers edit. It stays null until SetImageItem runs.
        /// </summary>
        private ImageItem _imgItem = null;
        /// <summary>
        /// Stays true until SetImageItem has filled the controls, so the change events raised while
        /// they are populated neither write back into the item nor re-render.
        /// </summary>
        private bool _init = true;

        public PictureUC()
        {
            InitializeComponent();
        }

        public string Base64String
        {
            get
            {
                // Reads the whole rich text document as plain text, from its start position to its
                // end position.
                return new System.Windows.Documents.TextRange(baseSourceTextArea.Document.ContentStart, baseSourceTextArea.Document.ContentEnd).Text;

            }

            set
            {
                // Only replaces the displayed text; the setter leaves the item's SourceBase64
                // unchanged.
                UpdateBaseSource(value);
            }
        }

        public ImageItem GetImageItem()
        {
            return _imgItem;
        }

        public void SetImageItem(ImageItem imgItem)
        {
            // Edits go to the clone rather than to the passed object; callers fetch the result
            // with GetImageItem.
            _imgItem = imgItem.Clone() as ImageItem;

            fileNameTB.Text = _imgItem.SourceFile;


            // Width and height both 0 mark the original image size. Any other pair selects
            // resizing and fills the boxes, so width 0 with height 80 still counts as a resize.
            if (_imgItem.Width == 0 && _imgItem.Height == 0)
            {
                //Use original size
                originalSizeRB.IsChecked = true;
                resizeRB.IsChecked = false;
            }
            else
            {
                originalSizeRB.IsChecked = false;
                resizeRB.IsChecked = true;

                newWidthTB.Text = _imgItem.Width.ToString();
                newHeightTB.Text = _imgItem.Height.ToString();

            }


            // The combo boxes list enum names as strings, so values are selected by ToString and
            // the handlers parse them back with Enum.Parse.
            lockAspectRatioCB.SelectedValue = _imgItem.LockAspectRatio.ToString();
            flipCB.SelectedValue = _imgItem.Flip.ToString();
            rotationTB.Text = _imgItem.RotationAngle.ToString();

            ditheringCB.SelectedValue = _imgItem.MonochromeSettings.DitherMethod.ToString();
            sldThreshold.Value = _imgItem.MonochromeSettings.Threshold;
            invertCHB.IsChecked = _imgItem.MonochromeSettings.ReverseEffect;

            UpdatePicturePreview();

            _init = false;

        }

        public void UpdateBaseSource()
        {
            // Clearing the blocks first makes AppendText replace the text instead of adding to it.
            baseSourceTextArea.Document.Blocks.Clear();
            baseSourceTextArea.AppendText(_imgItem.SourceBase64);
        }

        public void UpdateBaseSource(string text)
        {
            baseSourceTextArea.Document.Blocks.Clear();
            baseSourceTextArea.AppendText(text);
        }

        private void UpdatePicturePreview()
        {

            imgPreview.Source = ImageItemUtils.ConvertToBitmap(_imgItem);

        }

        /// <summary>
        /// Re-saves the file in its own RawFormat, keeping its encoding. Missing or unreadable
        /// files make Image.FromFile throw; SelectPicture_Click catches it.
        /// </summary>
        private string ImageToBase64(string path)
        {
            using (System.Drawing.Image image = System.Drawing.Image.FromFile(path))
            {
                using (MemoryStream m = new MemoryStream())
                {
                    image.Save(m, image.RawFormat);
                    byte[] imageBytes = m.ToArray();

                    // Convert byte[] to Base64 String
                    string base64String = Convert.ToBase64String(imageBytes);
                    return base64String;
                }
            }
        }



        #region Event Handlers


       

        private void OriginalSize_Checked(object sender, RoutedEventArgs e)
        {
            // The other radio button may still be null if this event fires while the XAML is
            // loading.
            if (resizeRB != null)
            {
                resizeRB.IsChecked = false;
                newWidthTB.IsEnabled = false;
                newHeightTB.IsEnabled = false;

            }

            if (!_init)
            {
                // Zero for both sizes is the original-size marker, matching the test in
                // SetImageItem.
                _imgItem.Width = 0;
                _imgItem.Height = 0;
                UpdatePicturePreview();

            }
            
        }

        private void Resize_Checked(object sender, RoutedEventArgs e)
        {
            if (originalSizeRB != null)
            {
                originalSizeRB.IsChecked = false;

            }

            if (_init) return;



            newWidthTB.IsEnabled = true;
            newHeightTB.IsEnabled = true;

            double w, h;
            // Re-reads both boxes so the typed size applies again. Text that doesn't parse gives
            // 0, so "120" becomes 120 and "abc" becomes 0.
            _imgItem.Width = double.TryParse(newWidthTB.Text, out w) ? w : 0;
            _imgItem.Height = double.TryParse(newHeightTB.Text, out h) ? h : 0;


            UpdatePicturePreview();


        }

        private void SelectPicture_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();

            openFileDialog.Filter = "Picture (*.jpg, *.gif, *.bmp, *.png, *.tif)|*.jpg; *.gif; *.bmp; *.png; *.tif";

            bool? result = openFileDialog.ShowDialog();

            if (result == true)
            {
                try
                {
                    // If reading fails, the exception skips this assignment. The item then keeps
                    // its previous source, and the file name, preview and text area are left as
                    // they were.
                    _imgItem.SourceBase64 = ImageToBase64(openFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Properties.Localization.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                fileNameTB.Text = openFileDialog.FileName;

                UpdatePicturePreview();

                // Shows the new Base64 text after the item has been updated, since
                // UpdateBaseSource reads it from _imgItem.
                UpdateBaseSource();

            }
        }

        private void NewWidth_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_init) return;


            double w;
            _imgItem.Width = double.TryParse(newWidthTB.Text, out w) ? w : 0;

            UpdatePicturePreview();
        }

        private void NewHeight_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_init) return;


            double h;
            _imgItem.Height = double.TryParse(newHeightTB.Text, out h) ? h : 0;

            UpdatePicturePreview();
        }

        private void Flip_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_init) return;




            // SelectedValue holds an enum name string from the list set in UserControl_Loaded,
            // which Enum.Parse turns back into the Flip value.
            _imgItem.Flip = (Flip)Enum.Parse(typeof(Flip), flipCB.SelectedValue.ToString());


            UpdatePicturePreview();
        }

        private void Rotation_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_init) return;


            int r;
            // Accepts whole degrees only: "90" gives 90, while "90.5" or an empty box gives 0.
            _imgItem.RotationAngle = int.TryParse(rotationTB.Text, out r) ? r : 0;

            UpdatePicturePreview();

        }

        private void Dithering_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (_init) return;


            _imgItem.MonochromeSettings.DitherMethod = (DitherMethod)Enum.Parse(typeof(DitherMethod), ditheringCB.SelectedValue.ToString());

            UpdatePicturePreview();
        }

        private void Threshold_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_init == false)
            {
                // The slider value is truncated, so 49.8 becomes 49.
                _imgItem.MonochromeSettings.Threshold = (int)sldThreshold.Value;

                UpdatePicturePreview();
            }

            // Runs even during initialization so the label always matches the slider. With the
            // slider at 50, it shows the localized threshold text followed by " (50%):".
            lblThreshold.Text = string.Format("{1} ({0}%):", (int)sldThreshold.Value, DRATEREX.Properties.Localization.Threshold);

        }

        private void Invert_Checked(object sender, RoutedEventArgs e)
        {
            if (_init) return;


            _imgItem.MonochromeSettings.ReverseEffect = invertCHB.IsChecked == true;

            UpdatePicturePreview();
        }

        private void LockAspectRatio_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_init) return;

            _imgItem.LockAspectRatio = (LockAspectRatio)Enum.Parse(typeof(LockAspectRatio), lockAspectRatioCB.SelectedValue.ToString());

            UpdatePicturePreview();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Nearest-neighbor scaling keeps the preview's pixels sharp instead of blending them
            // when the image is scaled.
            RenderOptions.SetBitmapScalingMode(imgPreview, BitmapScalingMode.NearestNeighbor);


            ditheringCB.ItemsSource = Enum.GetNames(typeof(DitherMethod));
            lockAspectRatioCB.ItemsSource = Enum.GetNames(typeof(LockAspectRatio));
            flipCB.ItemsSource = Enum.GetNames(typeof(Flip));


            // Shows a bracketed localized placeholder in place of a file name.
            fileNameTB.Text = string.Format("[{0}]", Properties.Localization.PictureFile);
            

        }

        #endregion



    }

  
}
