/*
 * Shows either an upload progress panel or a final result panel in one window, toggling
 * Progressgrid and Resultgrid so that only one is visible at a time. The constructor picks the
 * starting panel from its argument. The exit button ends the process once a result is shown, and
 * while progress is shown it routes to the cancel handler instead. Cancelling asks for
 * confirmation and, on yes, sets the shared App.bCancel flag that the upload loop polls, then
 * draws the abort result on App.swObj. Hover handlers swap the caption button images.
 */
using System;
using System.Windows;

using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace FileUploadss
{
    public partial class SubWindow : Window
    {
        /// <summary>
        /// Any argument other than exactly "Result", null included, opens the window on the
        /// progress panel.
        /// </summary>
        public SubWindow(string args)
        {
            InitializeComponent();

            if (args == "Result")
            {
                Progressgrid.Visibility = Visibility.Collapsed;
                Resultgrid.Visibility = Visibility.Visible;
            }
            else
            {
                Progressgrid.Visibility = Visibility.Visible;
                Resultgrid.Visibility = Visibility.Collapsed;
            }
        }

        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            if (Resultgrid.Visibility == Visibility.Visible)
            {
                // The tray icon is hidden before the process is killed, because the kill ends the
                // process straight away.
                if (App.trayIcon != null)
                {
                    App.trayIcon.Visible = false;
                }
                System.Diagnostics.Process.GetCurrentProcess().Kill();
                Close();
            }
            else
            {
                // While the upload is still running, exiting raises the cancel button's Click, so
                // it goes through the same confirmation and abort path as pressing Cancel.
                CancelBtn.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            // Hide only hides the window, so the upload carries on; SendMailAsync calls Show on
            // App.swObj to bring it back with the result.
            Hide();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // The dialog gives its answer through App.bYesClicked, which is read after ShowDialog
            // returns, and not through a return value.
            FileUpload.MessageDialogBox MsgDlg = new FileUpload.MessageDialogBox(0, "");
            MsgDlg.Owner = this;
            MsgDlg.ShowDialog();
            if (App.bYesClicked)
            {
                // UploadBlob checks App.bCancel before reading each block, so the running upload
                // returns at its next block; the abort result is drawn on the shared App.swObj
                // instance, not necessarily on this window.
                App.bCancel = true;
                if (App.swObj != null)
                {
                    App.swObj.Progressgrid.Visibility = Visibility.Collapsed;
                    App.swObj.Resultgrid.Visibility = Visibility.Visible;
                    App.swObj.MinimizeButton.Visibility = Visibility.Hidden;
                    App.swObj.ResultText.Content = "File upload aborted";
                    App.swObj.ResultText1.Visibility = Visibility.Hidden;
                    App.swObj.ResultText.Foreground = (SolidColorBrush)(new BrushConverter().ConvertFrom("#E71717"));
                }
            }
        }

        /// <summary>
        /// Ends the whole process at once, including any upload work that is still running.
        /// </summary>
        private void CloseResultBtn_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.GetCurrentProcess().Kill();
            Close();
        }

        private void ExitButton_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            BitmapImage bImg = new BitmapImage();
            bImg.BeginInit();
            bImg.UriSource = new Uri("pack://application:,,,/Images/window close 2.png");
            // OnLoad reads the whole image during EndInit, so the pack resource is not held open
            // after the swap.
            bImg.CacheOption = BitmapCacheOption.OnLoad;
            bImg.EndInit();
            ExitButton_Img.Source = bImg;
        }

        private void ExitButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            BitmapImage bImg = new BitmapImage();
            bImg.BeginInit();
            bImg.UriSource = new Uri("pack://application:,,,/Images/window close.png");
            bImg.CacheOption = BitmapCacheOption.OnLoad;
            bImg.EndInit();
            ExitButton_Img.Source = bImg;
        }

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            // Minimizing hides the window rather than minimizing it, so the upload continues out
            // of view.
            Hide();
        }

        private void MinimizeButton_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            BitmapImage bImg = new BitmapImage();
            bImg.BeginInit();
            bImg.UriSource = new Uri("pack://application:,,,/Images/window minimize 2.png");
            bImg.CacheOption = BitmapCacheOption.OnLoad;
            bImg.EndInit();
            MinimizeButton_Img.Source = bImg;
        }

        private void MinimizeButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Restores the normal minimize image when the pointer leaves, undoing the MouseEnter
            // swap.
            BitmapImage bImg = new BitmapImage();
            bImg.BeginInit();
            bImg.UriSource = new Uri("pack://application:,,,/Images/window minimize.png");
            bImg.CacheOption = BitmapCacheOption.OnLoad;
            bImg.EndInit();
            MinimizeButton_Img.Source = bImg;
        }
    }
}
