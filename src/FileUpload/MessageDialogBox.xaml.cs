/*
 * Shows an alert window whose message, icon and button captions are chosen by an integer code, and
 * hands the user's answer back through the static flags bRetry, bCancel and bYesClicked on
 * FileUploadss.App. The constructor fills in the content. Each click handler clears all three
 * flags, sets at most one of them based on the Close button's caption, and closes the window. The
 * caption also records which alert was shown, since only codes 0 and 7 change it, to Yes and
 * Retry. The flags hold the answer only after one of these handlers has run.
 */
using Azure.Storage.Sas;
using SendGrid.Helpers.Mail;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq.Expressions;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace FileUpload
{
    /// <summary>
    /// Interaction logic for MessageDialogBox.xaml
    /// </summary>
    public partial class MessageDialogBox : Window
    {
        public System.Drawing.Image AlertImg;
        
        /// <summary>
        /// InternetGetConnectedState returns false when Windows reports no connection; the flags
        /// written to Description are ignored by both callers.
        /// </summary>
        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);

        /// <summary>
        /// Builds the dialog for alert code nAlertCode: 0 asks to abort, 7 offers a retry, 10 shows only the
        /// error-log link, and any other unlisted code keeps the default Cancel/Ok text with no
        /// message. szFilename is read only by code 9.
        /// </summary>
        public MessageDialogBox(int nAlertCode, string szFilename)
        {
            this.InitializeComponent();
            var bitmap = new BitmapImage();
            // Both text blocks are reset so that only code 10 swaps in AlertContent2. Hidden,
            // unlike Collapsed, keeps their layout space.
            AlertContent2.Visibility = Visibility.Hidden;
            AlertContent.Visibility = Visibility.Visible;
            switch (nAlertCode)
            {
                case 0:
                    // OnLoad reads the whole image into memory when EndInit runs. Only codes 0, 1
                    // and 2 set MsgImg; the other codes leave it as the XAML defines it.
                    bitmap.BeginInit();
                    bitmap.UriSource = new Uri("pack://application:,,,/Images/Abort.png");
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.EndInit();
                    MsgImg.Source = bitmap;
                    AlertContent.Text = "Do you really want to abort the upload process?";
                    CloseBtn_Text.Text = "Yes";
                    OkBtn_Text.Text = "No";
                    break;
                case 1:
                    bitmap.BeginInit();
                    bitmap.UriSource = new Uri("pack://application:,,,/Images/Mail.png");
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.EndInit();
                    MsgImg.Source = bitmap;
                    AlertContent.Text = "Please enter email address!";
                    // With CloseBtn hidden, only OK or the exit button can close the dialog. Since
                    // the caption is not Retry, both of them just clear the flags.
                    CloseBtn.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    bitmap.BeginInit();
                    bitmap.UriSource = new Uri("pack://application:,,,/Images/Mail.png");
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.EndInit();
                    MsgImg.Source = bitmap;
                    AlertContent.Text = "Please enter valid email address!";
                    CloseBtn.Visibility = Visibility.Hidden;
                    break;
                case 3:
                    AlertContent.Text = "Please provide more information about the issue";
                    CloseBtn.Visibility = Visibility.Hidden;
                    break;
                case 4:
                    AlertContent.Text = "File is too large to upload";
                    CloseBtn.Visibility = Visibility.Hidden;
                    break;
                case 5:
                    AlertContent.Text = "File already selected";
                    CloseBtn.Visibility = Visibility.Hidden;
                    break;
                case 6:
                    AlertContent.Text = "Please provide the file link of Google drive";
                    CloseBtn.Visibility = Visibility.Hidden;
                    break;
                case 7:
                    AlertContent.Text = "Please check your internet connection and try again";
                    // The Retry caption is the marker that all three click handlers compare
                    // against to know the network alert was shown.
                    CloseBtn_Text.Text = "Retry";
                    OkBtn_Text.Text = "Ok";
                    break;
                case 8:
                    AlertContent.Text = "Please add files to upload";
                    CloseBtn.Visibility = Visibility.Hidden;
                    break;
                case 9:
                    AlertContent.Text = "Unable to upload this file: " + szFilename;
                    CloseBtn.Visibility = Visibility.Hidden;
                    break;
                case 10:
                    AlertContent.Visibility = Visibility.Hidden;
                    AlertContent2.Visibility = Visibility.Visible;
                    CloseBtn.Visibility = Visibility.Hidden;
                    break;
                default:
                    break;
            }

      
        }
        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        { 
            // Clearing every flag first keeps a value from an earlier dialog from leaking into
            // this answer. For example, code 0 and then Yes leaves only bYesClicked true, and code
            // 7 and then Retry leaves only bRetry true.
            FileUploadss.App.bRetry = false;
            FileUploadss.App.bCancel = false;
            FileUploadss.App.bYesClicked = false;

            if (CloseBtn_Text.Text=="Yes")
            {
                FileUploadss.App.bYesClicked=true;
            }
            else if (CloseBtn_Text.Text=="Retry")
            {
                FileUploadss.App.bRetry = true;
            }
            this.Close();
        }
        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            FileUploadss.App.bRetry = false;
            FileUploadss.App.bCancel = false;
            FileUploadss.App.bYesClicked = false;
            // On the network alert, OK checks the connection again. bYesClicked ends true while
            // the machine is still offline and false once it is online. For any other alert all
            // three flags stay false.
            if (CloseBtn_Text.Text=="Retry")
            {
                int Desc;
                if (!InternetGetConnectedState(out Desc, 0))
                {
                    FileUploadss.App.bYesClicked = true;
                }
                else
                {                                       
                    FileUploadss.App.bYesClicked = false;   
                   
                }
            }
            this.Close();
        }
        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            FileUploadss.App.bRetry = false;
            FileUploadss.App.bCancel = false;
            FileUploadss.App.bYesClicked = false;
            // The title-bar exit button follows the same rule as OK, so closing the window this
            // way is reported just like pressing OK.
            if (CloseBtn_Text.Text == "Retry")
            {
                int Desc;
                if (!InternetGetConnectedState(out Desc, 0))
                {
                    FileUploadss.App.bYesClicked = true;
                }
                else
                {
                    FileUploadss.App.bYesClicked = false;

                }
            }
            this.Close();
        }
        private void ExitButton_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering shows the alternate close icon, and MouseLeave puts the normal one back.
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = new Uri("pack://application:,,,/Images/window close 2.png");
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.EndInit();
            ExitButton_Img.Source = bitmap;
        }

        private void ExitButton_MouseLeave(object sender, MouseEventArgs e)
        {
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = new Uri("pack://application:,,,/Images/window close.png");
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.EndInit();
            ExitButton_Img.Source = bitmap;
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
           // Environment.CurrentDirectory is the process's working directory, which can differ
           // from the folder holding the executable. The combined path is passed straight to
           // Process.Start.
           Process.Start(Environment.CurrentDirectory + "\\errorlog.txt");
        }
    }
}
