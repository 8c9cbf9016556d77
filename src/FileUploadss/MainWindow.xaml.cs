/*
 * Drives a support-request window where the user enters an email address and a description of the
 * issue, then either attaches local files to upload or pastes a link to files already shared. On
 * submit, SubmitBtn_Click checks connectivity and validates the fields, then uploads the chosen
 * files through UploadnSend.UploadBlob into a per-user container. It then mails the description,
 * the resulting link, the OS caption and the UID through UploadnSend.SendMailAsync. The file list
 * is bound to observableItems, while checkeddata tracks which paths the Remove button deletes.
 * When App.words[0] names the data-recovery product, the window swaps in a log checkbox and a
 * different placeholder text.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using SendGrid;
using SendGrid.Helpers.Mail;
using System.Net.Mail;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Input;
using FileUpload;
using System.IO;
using System.Text.RegularExpressions;
using Azure.Storage.Blobs;
using System.Text;
using Azure.Storage.Blobs.Specialized;
using Azure.Storage;
using System.Diagnostics;
using System.Management;
using System.IO.Compression;
using System.Runtime.InteropServices;

namespace FileUploadss
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Static so other code can read them. SubmitBtn_Click sets the first to the roaming
        /// ApplicationData folder plus "Evmera", and the second to the temp zip path it adds to the
        /// upload list.
        /// </summary>
        public static string szAppdataEvmera = "";
        public static string zipFilePath = "";

        /// <summary>
        /// Placeholder strings shown in grey in the three text boxes. Submit compares each box's
        /// text against these, so a box still showing its placeholder counts as empty.
        /// </summary>
        string szMailText;
        string szComplaintText;
        string szGDText;
        bool bSend;
        HwndSource hwndSource;
        /// <summary>
        /// Binding source for FileList. Every path in it is passed to UploadBlob on submit.
        /// </summary>
        ObservableCollection<String> observableItems;
        /// <summary>
        /// Filled from WMI in the constructor and appended to every mail body. It stays empty if
        /// the query fails.
        /// </summary>
        string szOS = "";

        /// <summary>
        /// Win32 call that returns true when the machine reports an Internet connection. The flags
        /// written to Description are not read, and the second argument must be 0.
        /// </summary>
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);
        /// <summary>
        /// Paths whose item checkbox is ticked, plus every path as it is added. RemoveBtn_Click
        /// removes exactly these from observableItems.
        /// </summary>
        ArrayList checkeddata = new ArrayList();
        public MainWindow()
        {
            InitializeComponent();

            UploadOwnRadio.IsChecked = true;
            GDRadio.IsChecked = false;

            observableItems = new ObservableCollection<String>();
            // A path handed in through App.szVidPath is listed and pre-marked in checkeddata, so
            // Remove can delete it straight away.
            if(App.szVidPath != "")
            {
                observableItems.Add(App.szVidPath);
                checkeddata.Add(App.szVidPath);
                RemoveBtn.IsEnabled = true;
            }
            FileList.ItemsSource = observableItems;
            InitStrings();

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
                // If the query returns several rows, only the last one's caption, architecture and
                // version are kept.
                foreach (ManagementObject os in searcher.Get())
                {
                    szOS = "OS : " + os["Caption"].ToString() + " " + os["OSArchitecture"].ToString() + " " + os["Version"].ToString();
                }
                // For the recovery product the extra panel is hidden, the log checkbox is shown,
                // and the window shrinks to 420. The complaint text set here matches
                // szComplaintText for that product, so focus handling treats it as the
                // placeholder.
                if (App.words[0].Contains("Evmera Data Recovery Software"))
                {
                    RectGrid.Visibility = Visibility.Hidden;
                    LogCB.Visibility = Visibility.Visible;
                    ComplaintBox.Text = " Details such as issue you are facing, drive from which you are recovering data and Operating System.";
                    this.Height = 420;
                }
                else
                {
                    LogCB.Visibility = Visibility.Collapsed;
                }
                
            }
            catch (Exception ex)
            {
                App.LogFile(ex.Message, ExceptionHelper.LineNumber(ex), "MainWindow");
            }
        }
        /// <summary>
        /// The message hook can only be attached once the window has a native handle, which is why
        /// it happens here rather than in the constructor.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            hwndSource = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            hwndSource.AddHook(WndProc);
        }
        /// <summary>
        /// Device pixels per inch. For example, a 125% scale gives M11 = 1.25, so this returns 120,
        /// and it falls back to 96 when the window is not yet connected to a presentation source.
        /// </summary>
        public double Dpi
        {
            get
            {
                var source = PresentationSource.FromVisual(this);

                return (source != null ? source.CompositionTarget.TransformToDevice.M11 : 1) * 96;
            }
        }
        public void ShowWin()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            WindowState = WindowState.Normal;
            Activate();
        }

        /// <summary>
        /// Sets the heading and the placeholder texts. The complaint placeholder depends on whether
        /// App.words[0] names the recovery product.
        /// </summary>
        private void InitStrings()
        {
            TopTextMain.Content = "We're here to help and will do our best to resolve the issue.\nShare the details of the issue, we'll be in touch as soon as we have an update.";
            szMailText = " Email address";
            szGDText = " Upload the files to Google drive and paste the link here.";
            if (App.words[0].Contains("Evmera Data Recovery Software"))
            {
                szComplaintText = " Details such as issue you are facing, drive from which you are recovering data and Operating System.";
            }
            else
            {
                szComplaintText = " Details such as issue you are facing, file format, camera brand and model.";
            }
            
        }

        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            if (App.trayIcon != null)
            {
                App.trayIcon.Visible = false;
            }

            // Killing the process ends the application immediately, including any running upload
            // or timer. The tray icon is hidden first so it does not linger in the notification
            // area.
            Process.GetCurrentProcess().Kill();

            this.Close();
        }

        private void MailBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Pressing Enter drops keyboard focus from the box, which raises LostFocus and
                // restores the placeholder if the box is empty.
                FocusManager.SetFocusedElement(MailBox, null);
            }
        }

        /// <summary>
        /// Clears the placeholder and switches to black on entry. Any text the user already typed
        /// is left in place.
        /// </summary>
        private void MailBox_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                MailBox.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#000000");
                if (MailBox.Text == szMailText)
                {
                    MailBox.Text = "";
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 0x8000 is WM_APP, the first application-defined message. Receiving it stops App.timer
        /// and ends the process. Every message, this one included, returns zero without setting
        /// handled, so WPF still processes it.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == 0x8000)
            {
                App.timer.Stop();

                Process.GetCurrentProcess().Kill();

                this.Close();
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Grey is applied on leaving even when the box holds user text. An empty box gets its
        /// placeholder back.
        /// </summary>
        private void MailBox_LostFocus(object sender, RoutedEventArgs e)
        {
            MailBox.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#9c9c9c");
            if ((MailBox.Text == "") || (MailBox.Text == szMailText))
            {
                MailBox.Text = szMailText;
            }
        }

        /// <summary>
        /// Same Enter, focus and placeholder behaviour as the email box, applied to the complaint
        /// box.
        /// </summary>
        private void ComplaintBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                FocusManager.SetFocusedElement(ComplaintBox, null);
            }
        }

        private void ComplaintBox_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                ComplaintBox.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#000000");
                if (ComplaintBox.Text == szComplaintText)
                {
                    ComplaintBox.Text = "";
                }
            }
            catch (Exception)
            {

            }
        }

        private void ComplaintBox_LostFocus(object sender, RoutedEventArgs e)
        {
            ComplaintBox.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#9c9c9c");
            if ((ComplaintBox.Text == "") || (ComplaintBox.Text == szComplaintText))
            {
                ComplaintBox.Text = szComplaintText;
            }
        }

        /// <summary>
        /// Same Enter, focus and placeholder behaviour, applied to the link box.
        /// </summary>
        private void GDBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                FocusManager.SetFocusedElement(GDBox, null);
            }
        }

        private void GDBox_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                GDBox.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#000000");
                if (GDBox.Text == szGDText)
                {
                    GDBox.Text = "";
                }
            }
            catch (Exception)
            {

            }
        }

        private void GDBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GDBox.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#9c9c9c");
            if ((GDBox.Text == "") || (GDBox.Text == szGDText))
            {
                GDBox.Text = szGDText;
            }
        }

        private void NotifyIcon_TrayLeftMouseDown(object sender, RoutedEventArgs e)
        {
        }

        private void BrowseBtn_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "Video Files|*.mov;*.mp4;*.mkv;*.mts;*.3gp;*.avi;*.flv;*.m4v;*.wmv;*.mpeg;*.asf;*.f4v;*.3g2;*.divx;*.mpg;*.webm;*.m2ts;*.insv;*.klv;*.mxf" +
                "|Compressed Files|*.zip;*.rar;*.gzip;*.tar;*.gz;*.7zip;*.7z;*.dmg";
            // A cancelled dialog leaves FileName empty, which fails File.Exists below, so nothing
            // is added.
            openFileDialog.ShowDialog();
            // A path already in the list shows dialog 5 instead of adding a duplicate.
            if (!observableItems.Contains(openFileDialog.FileName))
            {
                if (File.Exists(openFileDialog.FileName))
                {
                    string fileSize = "";
                    // The limit is 100 × 1024³ = 107,374,182,400 bytes (100 GiB). A larger file
                    // shows dialog 4 and is not added.
                    if (new FileInfo(openFileDialog.FileName).Length > 100 * Math.Pow(1024, 3))
                    {
                        MessageDialogBox messageDialogBox = new MessageDialogBox(4, fileSize);
                        messageDialogBox.Owner = this;
                        messageDialogBox.ShowDialog();
                        return;
                    }
                    // New files are also put in checkeddata, so they count as selected for Remove
                    // until their checkbox is cleared.
                    observableItems.Add(openFileDialog.FileName);
                    checkeddata.Add(openFileDialog.FileName);
                    RemoveBtn.IsEnabled = true;
                }
            }
            else
            {
                MessageDialogBox messageDialogBox = new MessageDialogBox(5, "");
                messageDialogBox.Owner = this;
                messageDialogBox.ShowDialog();
            }
        }

        /// <summary>
        /// The two radio buttons keep each other in step. Setting the other one raises its own
        /// Checked or Unchecked handler, and the chain stops because setting an unchanged value
        /// raises nothing. The null check covers a call made before GDRadio is assigned during XAML
        /// loading.
        /// </summary>
        private void UploadOwnRadio_Checked(object sender, RoutedEventArgs e)
        {
            if(GDRadio != null)
            {
                GDRadio.IsChecked = false;
                PasteBtn.IsEnabled = false;
                GDBox.IsEnabled = false;
            }
        }

        private void UploadOwnRadio_Unchecked(object sender, RoutedEventArgs e)
        {
            if (GDRadio != null)
            {
                GDRadio.IsChecked = true;
                PasteBtn.IsEnabled = true;
                GDBox.IsEnabled = true;
            }
        }

        /// <summary>
        /// Choosing the link option disables the whole local-file area and enables pasting.
        /// </summary>
        private void GDRadio_Checked(object sender, RoutedEventArgs e)
        {
            if (GDRadio != null)
            {
                UploadOwnRadio.IsChecked = false;
                PasteBtn.IsEnabled = true;
                BrowseBtn.IsEnabled = false;
                RemoveBtn.IsEnabled = false;
                FileList.IsEnabled = false;
            }
        }

        private void GDRadio_Unchecked(object sender, RoutedEventArgs e)
        {
            if (GDRadio != null)
            {
                UploadOwnRadio.IsChecked = true;
                PasteBtn.IsEnabled = false;
                BrowseBtn.IsEnabled = true;
                RemoveBtn.IsEnabled = true;
                FileList.IsEnabled = true;
            }
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            Process.GetCurrentProcess().Kill();

            this.Close();
        }

        /// <summary>
        /// Flow of a submit: connectivity check, then email and complaint validation, then one of
        /// three branches. The branches are recovery-product upload, pasted link, or own-file
        /// upload, and each ends in SendMailAsync.
        /// </summary>
        private async void SubmitBtn_Click(object sender, RoutedEventArgs e)
        {
            int Desc;
            int res;
            // res is 0 when connected and 1 when not. While offline, dialog 7 is shown again as
            // long as it leaves App.bRetry true.
            do
            {
                res = InternetGetConnectedState(out Desc, 0) ? 0 : 1;
                if (res == 0)
                    break;
                MessageDialogBox messageDialogBox = new MessageDialogBox(7, "");
                messageDialogBox.Owner = this;
                messageDialogBox.ShowDialog();
            }
            while (App.bRetry == true);

            // Still offline and the dialog reported Yes: the flag is reset and submission is
            // abandoned. Still offline without Yes, execution continues.
            if (res == 1 && App.bYesClicked)
            {
                App.bYesClicked = false;
                return;
            }

            string szComplaint = "";
            string szGDLink = "";
            string szLink = "";
            string szText = "";
            string szMail = "";

            bSend = true;

            if (MailBox.Text == "" || MailBox.Text == szMailText)
            {
                bSend = false;
                MessageDialogBox messageDialogBox = new MessageDialogBox(1, "");
                messageDialogBox.Owner = this;
                messageDialogBox.ShowDialog();
                return;
            }
            else if (MailBox.Text != "" && MailBox.Text != szMailText)
            {
                if (!Regex.IsMatch(MailBox.Text, @"^[a-zA-Z][\w\.-]*[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$"))
                {
                    bSend = false;
                    MessageDialogBox messageDialogBox = new MessageDialogBox(2, "");
                    messageDialogBox.Owner = this;
                    messageDialogBox.ShowDialog();
                    return;
                }
                else
                {
                    szMail = MailBox.Text;
                }
            }
            if (ComplaintBox.Text == "" || ComplaintBox.Text == szComplaintText)
            {
                MessageDialogBox messageDialogBox = new MessageDialogBox(3, "");
                messageDialogBox.Owner = this;
                messageDialogBox.ShowDialog();
                bSend = false;
                return;
            }
            szComplaint = ComplaintBox.Text;

            if (App.words[0].Contains("Evmera Data Recovery Software"))
            {
                // The container name is "RVDR-" plus the lower-cased UID. A UID of " ", "", "null"
                // or "0" is replaced by 10 random letters a–z, e.g. "RVDR-qkdmzatrwe", and the
                // whole name is lower-cased again when used.
                string containername = "RVDR-" + App.szUID.ToLower();
                if (App.szUID == " " || App.szUID == "" || App.szUID.ToLower() == "null" || App.szUID == "0")
                {
                    var random = new Random();
                    int length = 10;
                    var builder = new StringBuilder();

                    for (int i = 0; i < length; i++)
                    {
                        int value = random.Next(0, 26);
                        char letter = (char)('a' + value);
                        builder.Append(letter);
                    }
                    containername = "RVDR-" + builder.ToString();
                }
                // The form is hidden and App.swObj, when set, is shown while the upload and mail
                // run.
                Hide();
                if (App.swObj != null)
                {
                    App.swObj.Show();
                }

                // Files are uploaded in this branch only when the log checkbox is ticked.
                // Otherwise the link below is whatever UploadnSend.szLink already holds.
                if (LogCB.IsChecked == true)
                {
                    App.bUploading = true;
                    szAppdataEvmera = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Evmera");
                    // The culture-formatted time has ':', '\\', '.' and '/' turned into '-', so it
                    // can sit in a file name. Spaces are kept.
                    string sysDate = DateTime.Now.ToString();
                    sysDate = sysDate.Replace(':', '-');
                    sysDate = sysDate.Replace('\\', '-');
                    sysDate = sysDate.Replace('.', '-');
                    sysDate = sysDate.Replace('/', '-');
                    zipFilePath = Path.GetTempPath() + "Evmera_" + sysDate + ".zip";
                    // The zip path is appended to both lists so UploadBlob receives it along with
                    // the user's files.
                    observableItems.Add(zipFilePath);
                    checkeddata.Add(zipFilePath);
                    try
                    {
                        // Upload failures are swallowed here, so the mail is still sent with the
                        // link as it stands.
                        await UploadnSend.UploadBlob(observableItems, containername.ToLower(), szMail);
                    }
                    catch(Exception)
                    {

                    }
                }
                // App.bCancel is checked after the upload so a cancelled upload sends no mail.
                if (App.bCancel == false)
                {
                    szLink = UploadnSend.szLink;
                    // Spaces in the link are encoded as %20 so the URL stays one token in the mail
                    // text.
                    szLink = szLink.Replace(" ", "%20");
                    if (bSend == true)
                    {
                        // The body has the complaint, link, OS line, runtime version and UID in
                        // that order, each followed by a blank line.
                        szText = szComplaint + "\n\n";
                        szText = szText + szLink + "\n\n";
                        szText = szText + szOS + "\n\n";
                        try
                        {
                            szText = szText + ".Net Version: " + Environment.Version.ToString() + "\n\n";
                        }
                        catch(Exception)
                        {
                            szText += ".Net Version: Not Found\n\n";
                        }

                        szText += "UID: " + containername.ToLower() + "\n\n";

                        UploadnSend upn = new UploadnSend();
                        await upn.SendMailAsync(szMail, App.words[0], szText, this);
                    }
                }
            }
            else
            {
                // Link branch: no upload takes place. The pasted text is mailed in place of a blob
                // link.
                if (GDRadio.IsChecked == true)
                {
                    szGDLink = GDBox.Text;
                    if (szGDLink == "" || szGDLink == szGDText)
                    {
                        bSend = false;
                        MessageDialogBox messageDialogBox = new MessageDialogBox(6, "");
                        messageDialogBox.Owner = this;
                        messageDialogBox.ShowDialog();
                        return;
                    }
                    if (bSend == true)
                    {
                        szText = szComplaint + "\n\n";
                        szText = szText + szGDLink + "\n\n";
                        szText = szText + szOS + "\n\n";
                        UploadnSend upn = new UploadnSend();
                        // If sending fails, the form stays open for another attempt. On success it
                        // is hidden and the result window shown.
                        if (await upn.SendMailAsync(szMail, App.words[0], szText, this) == false)
                        {
                            return;
                        }
                        Hide();
                        SubWindow subWindow = new SubWindow("Result");
                        subWindow.Show();
                    }
                }
                else if (UploadOwnRadio.IsChecked == true)
                {
                    App.bUploading = true;
                    Hide();
                    if (App.swObj != null)
                    {
                        App.swObj.Show();
                    }
                    // Unlike the recovery branch, the container name has no prefix. An empty,
                    // "null" or "0" UID gets 10 random lower-case letters instead.
                    string containername = App.szUID.ToLower();
                    if (containername == "" || containername.ToLower() == "null" || containername == "0")
                    {
                        var random = new Random();
                        int length = 10;
                        var builder = new StringBuilder();

                        for (int i = 0; i < length; i++)
                        {
                            int value = random.Next(0, 26);
                            char letter = (char)('a' + value);
                            builder.Append(letter);
                        }
                        containername = builder.ToString();
                    }
                    // Exceptions from this upload are not caught here, so they leave the handler
                    // before any mail is sent.
                    await UploadnSend.UploadBlob(observableItems, containername.ToLower(), szMail);
                    if (App.bCancel == false)
                    {
                        szLink = UploadnSend.szLink;
                        szLink = szLink.Replace(" ", "%20");
                        if (bSend == true)
                        {
                            // Same body as the recovery branch except that the runtime version
                            // line is omitted.
                            szText = szComplaint + "\n\n";
                            szText = szText + szLink + "\n\n";
                            szText = szText + szOS + "\n\n";
                            szText += ("UID: " + containername.ToLower() + "\n\n");

                            UploadnSend upn = new UploadnSend();
                            await upn.SendMailAsync(szMail, App.words[0], szText, this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Swaps to the hover image. OnLoad reads the image fully during EndInit, so no stream
        /// stays open.
        /// </summary>
        private void ExitButton_MouseEnter(object sender, MouseEventArgs e)
        {
            BitmapImage bImg = new BitmapImage();
            bImg.BeginInit();
            bImg.UriSource = new Uri("pack://application:,,,/Images/window close 2.png");
            bImg.CacheOption = BitmapCacheOption.OnLoad;
            bImg.EndInit();
            ExitButton_Img.Source = bImg;
        }

        private void ExitButton_MouseLeave(object sender, MouseEventArgs e)
        {
            BitmapImage bImg = new BitmapImage();
            bImg.BeginInit();
            bImg.UriSource = new Uri("pack://application:,,,/Images/window close.png");
            bImg.CacheOption = BitmapCacheOption.OnLoad;
            bImg.EndInit();
            ExitButton_Img.Source = bImg;
        }

        /// <summary>
        /// Removes every marked path from the bound list and then clears the marks.
        /// ObservableCollection.Remove ignores paths already gone.
        /// </summary>
        private void RemoveBtn_Click(object sender, RoutedEventArgs e)
        {
            if (checkeddata.Count != 0)
            {
                for (int i = 0; i < checkeddata.Count; i++)
                {
                    observableItems.Remove(checkeddata[i].ToString());
                }
                checkeddata.Clear();
                if (checkeddata.Count == 0)
                {
                    RemoveBtn.IsEnabled = false;
                }
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the checkbox inside the list item, and its DataContext is the path
            // string the item displays.
            CheckBox checkBox = (CheckBox)e.OriginalSource;
            checkeddata.Add(checkBox.DataContext.ToString());
            RemoveBtn.IsEnabled = true;
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)e.OriginalSource;
            // ArrayList.Remove deletes only the first matching entry, so a path marked twice stays
            // marked once.
            checkeddata.Remove(checkBox.DataContext.ToString());
            if (checkeddata.Count == 0)
            {
                RemoveBtn.IsEnabled = false;
            }
        }

        private void ExitButton_MouseEnter_1(object sender, MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Replaces the link box with the clipboard's text, which is empty when the clipboard holds
        /// no text.
        /// </summary>
        private void PasteBtn_Click(object sender, RoutedEventArgs e)
        {
            GDBox.Text = "";
            GDBox.Text = System.Windows.Clipboard.GetText();
        }

        public void ShowMainWindow()
        {
            this.Show();
        }
    }
}
