/*
 * Presents a shape item's fill colour, stroke colour, stroke thickness and corner radius. The two
 * colour properties select and parse names of the printing library's Color enum, and the numbers
 * are kept as text. Callers can hide the fill and corner-radius inputs, together with their
 * captions, for shapes that have no use for them.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DRATEREX.LabelEditor
{
    /// <summary>
    /// Interaction logic for StrokeFillUC.xaml
    /// </summary>
    public partial class StrokeFillUC : UserControl
    {
        public StrokeFillUC()
        {
            InitializeComponent();

            // The lists hold the Color names, as the dialogs' fore colour lists do, and are filled here
            // so that the dialogs' setters can select in them before the window is loaded.
            fillColorCB.ItemsSource = Enum.GetNames(typeof(Neodynamic.SDK.Printing.Color));
            strokeColorCB.ItemsSource = Enum.GetNames(typeof(Neodynamic.SDK.Printing.Color));
        }

        public Neodynamic.SDK.Printing.Color ItemFillColor
        {
            get
            {
                // Expects a colour name to be selected, because the selected name is parsed back
                // into the enum.
                return (Neodynamic.SDK.Printing.Color)Enum.Parse(typeof(Neodynamic.SDK.Printing.Color), fillColorCB.SelectedValue.ToString());
            }
            set
            {
                fillColorCB.SelectedValue = value.ToString();
            }
        }

        public Neodynamic.SDK.Printing.Color ItemStrokeColor
        {
            get
            {
                return (Neodynamic.SDK.Printing.Color)Enum.Parse(typeof(Neodynamic.SDK.Printing.Color), strokeColorCB.SelectedValue.ToString());
            }
            set
            {
                strokeColorCB.SelectedValue = value.ToString();
            }
        }

        /// <summary>
        /// Blank or non-numeric text reads as 0, as in PositionUC.
        /// </summary>
        public double ItemStrokeThickness
        {
            get
            {
                double thickness;
                return double.TryParse(strokeThicknessTB.Text, out thickness) ? thickness : 0;
            }
            set
            {
                // Written in the current culture's number format, which the getter's TryParse also
                // uses, so a value round-trips.
                strokeThicknessTB.Text = value.ToString();
            }
        }

        public double ItemCornerRadius
        {
            get
            {
                double radius;
                // Follows the same rule as the thickness: blank or unreadable text gives a radius
                // of 0.
                return double.TryParse(cornerRadiusValueTB.Text, out radius) ? radius : 0;
            }
            set
            {
                cornerRadiusValueTB.Text = value.ToString();
            }
        }

        public Visibility FillOptionVisibility
        {
            get
            {
                return fillColorCB.Visibility;
            }
            set
            {
                // The list and its caption share one visibility, and the getter reads the list's
                // only.
                fillColorCB.Visibility = fillColorTB.Visibility = value;
            }
        }

        public Visibility CornerRadiusOptionVisibility
        {
            get
            {
                return cornerRadiusValueTB.Visibility;
            }
            set
            {
                // The corner radius box and its caption are paired the same way.
                cornerRadiusValueTB.Visibility = cornerRadiusTB.Visibility = value;
            }
        }
    }
}
