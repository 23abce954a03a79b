/*
 * Edits an image item's picture, position, comments and cache ID. The setter clones the incoming
 * item and loads the tabs, while the getter takes a new item from the picture tab and layers the
 * other tabs' values onto it.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATEREX.LabelEditor
{
    /// <summary>
    /// Interaction logic for ImageItemDialog.xaml
    /// </summary>
    public partial class ImageItemDialog : Window
    {
        Neodynamic.SDK.Printing.ImageItem _imgItem;

        public ImageItemDialog()
        {
            InitializeComponent();

            _imgItem = new Neodynamic.SDK.Printing.ImageItem();
            generalTab.EnableCustomCacheID = false;
        }

        public Neodynamic.SDK.Printing.ImageItem ImageItem
        {
            get
            {
                // This replaces the clone stored by the setter, and Name is always fixed to
                // "Image".
                _imgItem = pictureTab.GetImageItem();

                _imgItem.Comments = generalTab.ItemComments;

                _imgItem.X = positionTab.ItemX;
                _imgItem.Y = positionTab.ItemY;
                _imgItem.Name = "Image";

                _imgItem.SourceBase64 = pictureTab.Base64String;
                _imgItem.CacheItemId = generalTab.CacheID;
                return _imgItem;
            }
            set
            {
                _imgItem = value.Clone() as Neodynamic.SDK.Printing.ImageItem;
                
                pictureTab.SetImageItem(value);

                positionTab.ItemX = value.X;
                positionTab.ItemY = value.Y;

                generalTab.ItemComments = value.Comments;
                generalTab.CacheID = value.CacheItemId;

                // The picture tab gets the base source from the clone before Base64String is set
                // from the incoming item.
                pictureTab.UpdateBaseSource(_imgItem.SourceBase64);
                pictureTab.Base64String = value.SourceBase64;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
