/*
 * The main editor window. Its constructor reapplies App.CultureCode, so a window rebuilt by
 * App.ChangeCulture picks up the new culture, and then sets a localized title. It also listens for
 * StatusBarMessage broadcasts and recolours and retitles the status bar to match.
 */
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace DRATEREX
{
    /// <summary>
    /// Interaction logic for the main window
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            CultureInfo cultureInfo = new CultureInfo(App.CultureCode);
            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
            CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
            CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;

            // Read after the culture is set, so the resource lookup returns the selected language.
            this.Title = Properties.Localization.LabelEditor;

            // This window is registered as recipient on the default messenger. The handler runs on
            // whichever thread calls Send, so senders working off the UI thread must marshal
            // through the dispatcher.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<StatusBarMessage>(
                this,
                (msg) =>
                {
                    UpdateStatusBar(msg.State, msg.Message);
                }
            );
        }

        public void UpdateStatusBar(StatusBarState state, string message)
        {
            // Error is red, OK is blue and Warning is orange. Any other state keeps the previous
            // colour, but the text is still replaced.
            switch (state)
            {
                case StatusBarState.Error:
                    StatusBarPanel.Background = new SolidColorBrush(Color.FromRgb(203, 16, 5));
                    break;
                case StatusBarState.OK:
                    StatusBarPanel.Background = new SolidColorBrush(Color.FromRgb(0, 122, 204));
                    break;
                case StatusBarState.Warning:
                    StatusBarPanel.Background = new SolidColorBrush(Color.FromRgb(238, 127, 1));
                    break;
            }
            StatusBarText.Content = message;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Moves keyboard focus to the label editor once the window has loaded, so typing goes
            // there immediately.
            Keyboard.Focus(labelEditor);
        }
    }
}
