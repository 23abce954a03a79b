/*
 * Holds the message payload and static shortcuts sent through the MVVM Light default messenger to
 * MainWindow's status bar. Save, both Error overloads and Working send at once on the calling
 * thread. Finish, Done and Ready send through the application dispatcher. Finish and Done also
 * schedule timed follow-up messages on a background task, so the bar returns to Ready on its own.
 */
using System;
using System.Threading.Tasks;
using System.Windows;

namespace DRATEREX
{
    public class StatusBarMessage
    {
        public StatusBarMessage(StatusBarState state, string msg)
        {
            State = state;
            Message = msg;
        }

        public StatusBarState State { get; set; }
        public string Message { get; set; }

        public static void Save()
        {
            // Sends synchronously on the caller's thread, and the handler touches WPF controls, so
            // call this from the UI thread.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusBarMessage(StatusBarState.Warning, Properties.Localization.Saving));
        }

        public static void Error()
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusBarMessage(StatusBarState.Error, Properties.Localization.Error));
        }

        public static void Error(string msg)
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusBarMessage(StatusBarState.Error, msg));
        }

        public static void Working(string msg)
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusBarMessage(StatusBarState.Warning, msg));
        }

        /// <summary>
        /// Timeline: Saving (Warning) at once, Done (OK) after about 1 s, Ready after about 2 s.
        /// The sleeps run on a pool thread, so the UI stays responsive.
        /// </summary>
        public static void Finish()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusBarMessage(StatusBarState.Warning, Properties.Localization.Saving));
            }));
            Task.Run(() =>
            {
                System.Threading.Thread.Sleep(1000);
                // Dispatcher.Invoke blocks the pool thread until the UI thread has delivered the
                // message.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusBarMessage(StatusBarState.OK, Properties.Localization.Done));
                }));
                System.Threading.Thread.Sleep(1000);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusBarMessage(StatusBarState.OK, Properties.Localization.Ready));
                }));
            });
        }

        /// <summary>
        /// Shows Done in the Warning colour, then Ready after about 2 s. If Finish or Done is
        /// called again within that time, the earlier call's Ready can replace a newer message.
        /// </summary>
        public static void Done()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusBarMessage(StatusBarState.Warning, Properties.Localization.Done));
            }));
            Task.Run(() =>
            {
                System.Threading.Thread.Sleep(2000);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusBarMessage(StatusBarState.OK, Properties.Localization.Ready));
                }));
            });
        }

        /// <summary>
        /// Runs through the dispatcher, so it can be called from any thread.
        /// </summary>
        public static void Ready()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusBarMessage(StatusBarState.OK, Properties.Localization.Ready));
            }));
        }
    }
}
