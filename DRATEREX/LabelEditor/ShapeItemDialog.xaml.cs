/*
 * Edits a shape item in a dialog. The setter clones the given shape, copies its fields into the
 * general, stroke/fill, position and size tabs, and hides options the shape kind lacks. The getter
 * clones the stored shape again and writes the tab values back. Rectangles, ellipses or circles,
 * and lines each get their own set of fields, and lines have no fill, corner radius or rotation.
 * The OK button only sets DialogResult, so callers read ShapeItem after ShowDialog returns true.
 */
using System.Windows;
using System.Windows.Controls;

namespace DRATEREX.LabelEditor {
    public partial class ShapeItemDialog : Window {
        /// <summary>
        /// Clone of the shape passed to the setter; the getter leaves it unchanged and clones it
        /// again, so each read returns a new object.
        /// </summary>
        Neodynamic.SDK.Printing.ShapeItem _shapeItem = null;

        public ShapeItemDialog() {
            InitializeComponent();
        }

        public Neodynamic.SDK.Printing.ShapeItem ShapeItem {
            get {
                // Only rectangles carry a corner radius; the single value from the tab is rebuilt
                // into a RectangleCornerRadius here.
                if (_shapeItem is Neodynamic.SDK.Printing.RectangleShapeItem) {
                    Neodynamic.SDK.Printing.RectangleShapeItem shapeItem = _shapeItem.Clone() as Neodynamic.SDK.Printing.RectangleShapeItem;

                    shapeItem.Comments = generalTab.ItemComments;
                    shapeItem.CornerRadius = new Neodynamic.SDK.Printing.RectangleCornerRadius(strokeFillTab.ItemCornerRadius);
                    shapeItem.FillColor = strokeFillTab.ItemFillColor;
                    shapeItem.Height = sizeTab.ItemHeight;
                    shapeItem.Width = sizeTab.ItemWidth;
                    shapeItem.PrintAsGraphic = generalTab.PrintAsGraphic;
                    shapeItem.StrokeColor = strokeFillTab.ItemStrokeColor;
                    shapeItem.StrokeThickness = strokeFillTab.ItemStrokeThickness;
                    shapeItem.X = positionTab.ItemX;
                    shapeItem.Y = positionTab.ItemY;
                    shapeItem.RotationAngle = sizeTab.ItemRotationAngle;

                    return shapeItem;
                } else if (_shapeItem is Neodynamic.SDK.Printing.EllipseShapeItem || _shapeItem is Neodynamic.SDK.Printing.CircleShapeItem) {
                    Neodynamic.SDK.Printing.EllipseShapeItem shapeItem = _shapeItem.Clone() as Neodynamic.SDK.Printing.EllipseShapeItem;

                    shapeItem.Comments = generalTab.ItemComments;
                    shapeItem.FillColor = strokeFillTab.ItemFillColor;
                    shapeItem.Height = sizeTab.ItemHeight;
                    shapeItem.Width = sizeTab.ItemWidth;
                    shapeItem.PrintAsGraphic = generalTab.PrintAsGraphic;
                    shapeItem.StrokeColor = strokeFillTab.ItemStrokeColor;
                    shapeItem.StrokeThickness = strokeFillTab.ItemStrokeThickness;
                    shapeItem.X = positionTab.ItemX;
                    shapeItem.Y = positionTab.ItemY;
                    shapeItem.RotationAngle = sizeTab.ItemRotationAngle;

                    return shapeItem;
                } else if (_shapeItem is Neodynamic.SDK.Printing.LineShapeItem) {
                    Neodynamic.SDK.Printing.LineShapeItem shapeItem = _shapeItem.Clone() as Neodynamic.SDK.Printing.LineShapeItem;

                    shapeItem.Comments = generalTab.ItemComments;
                    shapeItem.Height = sizeTab.ItemHeight;
                    shapeItem.Width = sizeTab.ItemWidth;
                    shapeItem.PrintAsGraphic = generalTab.PrintAsGraphic;
                    shapeItem.StrokeColor = strokeFillTab.ItemStrokeColor;
                    shapeItem.StrokeThickness = strokeFillTab.ItemStrokeThickness;
                    shapeItem.X = positionTab.ItemX;
                    shapeItem.Y = positionTab.ItemY;

                    return shapeItem;
                }

                // Any other shape kind yields null.
                return null;
            }

            set {
                // Cloning keeps the caller's item untouched while the dialog is open, whatever the
                // outcome.
                _shapeItem = value.Clone() as Neodynamic.SDK.Printing.ShapeItem;

                if (_shapeItem is Neodynamic.SDK.Printing.LineShapeItem) {
                    strokeFillTab.CornerRadiusOptionVisibility = System.Windows.Visibility.Hidden;
                    strokeFillTab.FillOptionVisibility = System.Windows.Visibility.Hidden;
                } else {
                    // Non-line shapes are read as closed shapes to fetch their fill colour.
                    strokeFillTab.ItemFillColor = (_shapeItem as Neodynamic.SDK.Printing.ClosedShapeItem).FillColor;

                    if (_shapeItem is Neodynamic.SDK.Printing.EllipseShapeItem || _shapeItem is Neodynamic.SDK.Printing.CircleShapeItem) {
                        strokeFillTab.CornerRadiusOptionVisibility = System.Windows.Visibility.Hidden;
                    } else {
                        // Only the top-left corner is shown, so the getter rebuilds the radius
                        // from this one value.
                        strokeFillTab.ItemCornerRadius = (_shapeItem as Neodynamic.SDK.Printing.RectangleShapeItem).CornerRadius.TopLeft;
                    }
                }

                strokeFillTab.ItemStrokeColor = _shapeItem.StrokeColor;
                strokeFillTab.ItemStrokeThickness = _shapeItem.StrokeThickness;

                positionTab.ItemX = _shapeItem.X;
                positionTab.ItemY = _shapeItem.Y;

                sizeTab.ItemWidth = _shapeItem.Width;
                sizeTab.ItemHeight = _shapeItem.Height;

                if (_shapeItem is Neodynamic.SDK.Printing.RectangleShapeItem) {
                    sizeTab.ItemRotationAngle = (_shapeItem as Neodynamic.SDK.Printing.RectangleShapeItem).RotationAngle;
                } else if (_shapeItem is Neodynamic.SDK.Printing.EllipseShapeItem || _shapeItem is Neodynamic.SDK.Printing.CircleShapeItem) {
                    sizeTab.ItemRotationAngle = (_shapeItem as Neodynamic.SDK.Printing.EllipseShapeItem).RotationAngle;
                } else {
                    // Lines keep no rotation, so the angle field is hidden.
                    sizeTab.RotationAngleVisibility = System.Windows.Visibility.Hidden;
                }

                generalTab.ItemComments = _shapeItem.Comments;
                generalTab.PrintAsGraphic = _shapeItem.PrintAsGraphic;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e) {
            // Setting DialogResult to true closes the window shown by ShowDialog, which then
            // returns true.
            DialogResult = true;
        }
    }
}
