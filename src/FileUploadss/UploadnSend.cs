/*
 * Uploads a list of files to Azure Blob Storage and sends an error-report e-mail through SendGrid,
 * and reports progress and outcome on the shared progress window App.swObj. UploadBlob may first
 * build a zip of a data folder, then derives a container name, uploads a text blob that holds the
 * given address, and stages each file in 256 KB blocks before committing them. It collects
 * read-only SAS links in szLink and failure lines in szMissedFiles. Both upload and mail follow
 * one pattern on error: InternetGetConnectedState decides whether to show a retry dialog, whose
 * answer arrives through App.bRetry, App.bYesClicked and App.bCancel.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

using Azure.Storage;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Specialized;
using Azure.Storage.Sas;
using Azure.Storage.Blobs.Models;

using Microsoft.Win32;
using System.Net.NetworkInformation;
using System.Management;
using System.IO.Compression;
using System.Runtime.InteropServices;

namespace FileUploadss
{
    class UploadnSend
    {
        /// <summary>
        /// Static and only ever appended to here: each committed file adds its SAS URI followed by
        /// two newlines, so links from earlier calls stay in it.
        /// </summary>
        public static string szLink = "";
        /// <summary>
        /// Static list of failure lines, one "path Failed to upload" line per skipped or missing
        /// file; UploadBlob writes it to errorlog.txt when it is not empty.
        /// </summary>
        public static string szMissedFiles = "";

        /// <summary>
        /// A false result from this Win32 connectivity check is what brings up the retry dialog in
        /// every failure path below.
        /// </summary>
        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);

        /// <summary>
        /// Builds a 12-character token of lowercase letters and digits that tags the report
        /// subject, so separate reports get different subjects.
        /// </summary>
        string GenRandom()
        {
            Random random = new Random();
            // Length of the generated text.
            int length = 12;
            // Characters used: 'a~z 0~9'.
            StringBuilder builder = new StringBuilder("");

            for (int i = 0; i < length; i++)
            {
                // The upper bound of Next is exclusive, so num covers exactly the 36 symbols; for
                // example 30 gives '0' + 4, which is '4'.
                int num = random.Next(0, 36);

                // 0 to 25 become 'a'..'z', 26 to 35 become '0'..'9'.
                char code = (char)(num < 26 ? 'a' + num : '0' + num - 26);
                builder.Append(code);

            }
            return builder.ToString();
        }

        /// <summary>
        /// The loop exists only so that a retry can restart the whole send: success breaks out and
        /// returns true, and every failure path returns false unless retry is chosen.
        /// </summary>
        public async Task<bool> SendMailAsync(string szFrom, string szAppName, string szBody, MainWindow thisMainWindow)
        {
            while (true)
            {
                try
                {
                    string myKey = "YOUR_SENDGRID_API_KEY";
                    var client = new SendGrid.SendGridClient(myKey);

                    var from = new SendGrid.Helpers.Mail.EmailAddress(szFrom);
                    string szSubject = szAppName + " - Error Report #" + GenRandom();
                    var to = new SendGrid.Helpers.Mail.EmailAddress("support@vendor.example");
                    var cc = new SendGrid.Helpers.Mail.EmailAddress("l2support@vendor.example");
                    var msg = SendGrid.Helpers.Mail.MailHelper.CreateSingleEmail(from, to, szSubject, szBody, "");
                    msg.AddCc(cc);
                    var response = await client.SendEmailAsync(msg);
                    // A non-success status is turned into an exception so that it gets the same
                    // logging and connectivity handling as a transport failure.
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new Exception("Mail service answered " + response.StatusCode);
                    }

                    // On success the result panel is shown, and Show brings the window back in
                    // case minimize had hidden it.
                    if (App.swObj != null)
                    {
                        App.swObj.Progressgrid.Visibility = Visibility.Collapsed;
                        App.swObj.Resultgrid.Visibility = Visibility.Visible;
                        App.swObj.MinimizeButton.Visibility = Visibility.Hidden;
                        App.swObj.ResultText.Content = "File uploaded successfully";
                        App.swObj.ResultText1.Visibility = Visibility.Visible;
                        App.swObj.ResultText.Foreground = (SolidColorBrush)(new BrushConverter().ConvertFrom("#40C80A"));
                        App.swObj.Show();
                        App.swObj.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    }
                }
                catch (Exception ex)
                {
                    App.LogFile(ex.Message, ex.LineNumber(), "Sending mail exception");
                    int Desc;
                    // Only a lost connection offers the retry dialog; any other failure goes
                    // straight to the not-sent result below.
                    if (InternetGetConnectedState(out Desc, 0)==false)
                    {
                        FileUpload.MessageDialogBox MsgDlg = new FileUpload.MessageDialogBox(7, "");
                        MsgDlg.Owner = App.swObj;
                        MsgDlg.ShowDialog();
                        // The dialog's choice is read from App flags: bRetry restarts the send,
                        // bYesClicked aborts the upload, and a set bCancel closes the progress
                        // window and returns to the main window.
                        if (App.bRetry)
                        {
                            continue;
                        }
                        else if (App.bYesClicked)
                        {
                            // bYesClicked is cleared so that a later dialog does not read a stale
                            // yes.
                            App.bYesClicked = false;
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
                            return false;
                        }
                        else if (App.bCancel)
                        {
                            App.swObj.Close();
                            thisMainWindow.ShowMainWindow();
                            return false;
                        }
                    }
                    // Reached when the connection is up, or when the dialog set none of the three
                    // flags; it reports that the mail was not sent.
                    if (App.swObj != null)
                    {
                        App.swObj.Progressgrid.Visibility = Visibility.Collapsed;
                        App.swObj.Resultgrid.Visibility = Visibility.Visible;
                        App.swObj.MinimizeButton.Visibility = Visibility.Hidden;
                        App.swObj.ResultText.Content = "Error report not sent";
                        App.swObj.ResultText1.Visibility = Visibility.Hidden;
                        App.swObj.ResultText.Foreground = (SolidColorBrush)(new BrushConverter().ConvertFrom("#E71717"));
                        App.swObj.Show();
                    }
                    return false;
                }
                break;
            }
            return true;
        }

        /// <summary>
        /// Returns szLink after the file loop finishes, or an empty string on user abort, when a
        /// sole file is missing, or when every file fails. It expects App.swObj to be non-null,
        /// because several steps use it without checking.
        /// </summary>
        public static async Task<string> UploadBlob(ObservableCollection<string> szFile, string szContainerName, string szMail)
        {
            // Shows the first path in full until the per-file loop replaces it with the bare file
            // name.
            if (szFile.Count > 0)
            {
                App.swObj.FileName.Content = szFile[0];
            }

            try
            {
                // When App.words[0] equals one specific application name, the zip path is pointed
                // at App.szVidPath and no archive is built. Otherwise the data folder is zipped,
                // but only if no archive exists at zipFilePath yet.
                if (App.words[0] == "Evmera Video Repair")
                {
                    MainWindow.zipFilePath = App.szVidPath;
                }
                else
                {
                    if (!File.Exists(MainWindow.zipFilePath))
                    {
                        // Compression runs on a worker thread so that the window keeps responding
                        // while the archive is built.
                        await Task.Run(() =>
                        {
                            System.IO.Compression.ZipFile.CreateFromDirectory(MainWindow.szAppdataEvmera, MainWindow.zipFilePath);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // A zip failure is only written to errorlog.txt in the current directory,
                // replacing its content, and the upload goes on with whatever files exist.
                using (StreamWriter sw = new StreamWriter(System.Environment.CurrentDirectory + "\\errorlog.txt"))
                {
                    sw.WriteLine(ex.Message);
                }
            }

            int ntotalFail = 0;
            int totalFiles = szFile.Count;
            // For example, a 700,000-byte file is staged as two 262,144-byte blocks and then a
            // final block of 175,712 bytes.
            int blockSize = 262144; // 256 KB

            // Drops one trailing character that is not a letter, digit, underscore or dot, so
            // "report!" becomes "report"; only the last character is checked.
            Regex regex = new Regex(@"[^a-zA-Z0-9_.]+");
            {
                if (regex.IsMatch(szContainerName[szContainerName.Length - 1].ToString()))
                {
                    szContainerName = szContainerName.Remove(szContainerName.Length - 1);
                }
            }

            // Azure container names allow only lowercase letters, digits and hyphens. Each run of
            // other characters becomes one hyphen, edge hyphens are trimmed and the result is
            // lowercased, so "John.Doe_42" becomes "john-doe-42".
            string validContainerName = Regex.Replace(szContainerName, @"[^a-zA-Z0-9]+", "-").Trim('-').ToLower();
            StorageSharedKeyCredential acc = null;
            string blobUri = "https://storage.example";
            BlobServiceClient serviceclient = null;
            BlobContainerClient containerClient = null;
            BlockBlobClient blobClient = null;

            // Retry loop for creating the container and uploading the address file; it runs once
            // unless the user chooses retry.
            while (true)
            {
                try
                {
                    acc = new StorageSharedKeyCredential("YOUR_STORAGE_ACCOUNT", "YOUR_STORAGE_ACCOUNT_KEY");
                    serviceclient = new BlobServiceClient(new Uri(blobUri), acc);
                    containerClient = serviceclient.GetBlobContainerClient(validContainerName);
                    await containerClient.CreateIfNotExistsAsync();

                    // The address is written to a local email.txt and then uploaded under the same
                    // name into the container. The local folder comes from the base directory path
                    // through FileInfo.Directory.Parent, with the current directory used when that
                    // yields null.
                    blobClient = containerClient.GetBlockBlobClient("email.txt");

                    var szEmailPath = System.Environment.CurrentDirectory;
                    var baseInfo = new FileInfo(AppDomain.CurrentDomain.BaseDirectory);
                    var directoryInfo = baseInfo.Directory == null ? null : baseInfo.Directory.Parent;
                    if (directoryInfo != null)
                        szEmailPath = directoryInfo.FullName;

                    szEmailPath += "\\email.txt";

                    using (StreamWriter sw = new StreamWriter(szEmailPath, false))
                    {
                        sw.WriteLine(szMail);
                    }

                    using (var fs = File.OpenRead(szEmailPath))
                    {
                        await blobClient.UploadAsync(fs);
                    }
                }
                catch (Exception ex)
                {
                    // If the connection is up, or the dialog sets neither retry nor yes, the error
                    // is only logged and the method goes on to the file uploads.
                    App.LogFile(ex.Message, ex.LineNumber(), "Uploading email exception");
                    int Desc;
                    if (InternetGetConnectedState(out Desc, 0) == false)
                    {
                        FileUpload.MessageDialogBox MsgDlg = new FileUpload.MessageDialogBox(7, "");
                        MsgDlg.Owner = App.swObj;
                        MsgDlg.ShowDialog();
                        if (App.bRetry)
                        {
                            continue;
                        }
                        else if (App.bYesClicked)
                        {
                            App.bYesClicked = false;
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
                            return "";
                        }
                    }
                }
                break;
            }

            for (int i = 0; i < totalFiles; i++)
            {
                // Only existing, non-empty paths are uploaded; missing ones go to the else branch,
                // where they count as failures.
                if (szFile[i] != "" && File.Exists(szFile[i]))
                {
                    string fileName = System.IO.Path.GetFileName(szFile[i]);
                    if (File.Exists(MainWindow.zipFilePath) || szFile[i] != MainWindow.zipFilePath)
                    {
                        if (App.swObj != null)
                        {
                            App.swObj.UploadProgress.Value = 0;
                            App.swObj.Percentage.Content = "0%";
                        }
                        App.swObj.FileName.Content = fileName;

                        // Each file becomes a block blob named after its bare file name, so two
                        // paths with the same file name map to the same blob.
                        blobClient = containerClient.GetBlockBlobClient(fileName);

                        using (var fileStream = File.OpenRead(szFile[i]))
                        {
                            // Block IDs are kept in staging order, and the commit below uses that
                            // order to put the blob together.
                            var blockIDArrayList = new ArrayList();

                            long bytesLeft = fileStream.Length - fileStream.Position;

                            int Desc;
                            // bCheckConnection makes the loop test connectivity before the first
                            // block and again after each retry choice; bSkipFile marks a file
                            // given up from that dialog.
                            bool bCheckConnection = true;
                            bool bSkipFile = false;

                            while (true)
                            {
                                if (bCheckConnection)
                                {
                                    bCheckConnection = false;
                                    if (InternetGetConnectedState(out Desc, 0) == false)
                                    {
                                        FileUpload.MessageDialogBox MsgDlg = new FileUpload.MessageDialogBox(7, "");
                                        MsgDlg.Owner = App.swObj;
                                        MsgDlg.ShowDialog();
                                        if (App.bRetry)
                                        {
                                            bCheckConnection = true;
                                            continue;
                                        }
                                        else if (App.bYesClicked)
                                        {
                                            App.bYesClicked = false;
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
                                            return "";
                                        }
                                        else
                                        {
                                            // Any dialog answer other than retry or yes gives up
                                            // this file, which is counted as failed after the
                                            // loop.
                                            bSkipFile = true;
                                            break;
                                        }
                                    }
                                }

                                // An empty file leaves the loop at once with no blocks staged.
                                if (bytesLeft <= 0)
                                {
                                    break;
                                }

                                try
                                {
                                    // Checked before each block, so a cancel from the progress
                                    // window stops the upload within one block.
                                    if (App.bCancel)
                                    {
                                        return "";
                                    }
                                    // read block

                                    byte[] buffer;//256 KB block
                                    if (bytesLeft >= blockSize)
                                    {
                                        buffer = new byte[blockSize];
                                        await fileStream.ReadAsync(buffer, 0, blockSize);
                                    }
                                    else
                                    {
                                        buffer = new byte[bytesLeft];
                                        await fileStream.ReadAsync(buffer, 0, Convert.ToInt32(bytesLeft));
                                    }

                                    // upload block
                                    using (var stream = new MemoryStream(buffer))
                                    {
                                        // The ID is the Base64 of a GUID's 36-character text, so
                                        // every ID in a blob has the same length, which block
                                        // blobs require.
                                        var blockID = Convert.ToBase64String(Encoding.UTF8.GetBytes(Guid.NewGuid().ToString()));
                                        await blobClient.StageBlockAsync(blockID, stream);

                                        blockIDArrayList.Add(blockID);
                                    }

                                    // update bytes left
                                    bytesLeft = fileStream.Length - fileStream.Position;
                                    // Progress is the share of the file read so far; for example,
                                    // position 524,288 of 1,048,576 gives 50.
                                    App.nPercent = ((float)fileStream.Position / fileStream.Length) * 100;
                                }
                                catch (Exception)
                                {
                                    // go back to the start of the block that failed, so it is read and staged again
                                    fileStream.Position = fileStream.Length - bytesLeft;
                                    // Offline: this shows the same retry dialog as before the
                                    // first block, and a retry checks the connection again and
                                    // restages the rewound block.
                                    if (InternetGetConnectedState(out Desc, 0) == false)
                                    {
                                        FileUpload.MessageDialogBox MsgDlg = new FileUpload.MessageDialogBox(7, "");
                                        MsgDlg.Owner = App.swObj;
                                        MsgDlg.ShowDialog();
                                        if (App.bRetry)
                                        {
                                            bCheckConnection = true;
                                            continue;
                                        }
                                        else if (App.bYesClicked)
                                        {
                                            App.bYesClicked = false;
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
                                            return "";
                                        }
                                    }
                                    else
                                    {
                                        // While online, the same block is tried again on the next
                                        // pass unless the file has vanished. A vanished sole file
                                        // aborts the whole upload, and in a batch it is recorded
                                        // as failed and the loop leaves this file uncommitted.
                                        if (!File.Exists(szFile[i]))
                                        {
                                            if (totalFiles == 1)
                                            {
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
                                                return "";
                                            }
                                            {
                                                ntotalFail++;
                                                szMissedFiles += szFile[i] + " Failed to upload\n";
                                                break;
                                            }
                                        }
                                    }
                                }
                                // Truncates to a whole percent so that the bar and label change
                                // only when the integer moves; for example, 49.7 stays 49.
                                App.nPercent = (int)App.nPercent;
                                if (App.nPercent != App.swObj.UploadProgress.Value)
                                {
                                    App.swObj.UploadProgress.Value = App.nPercent;
                                    App.swObj.Percentage.Content = App.nPercent.ToString() + ("%");
                                }
                            }

                            // A file given up from the dialog is recorded as a failure and the
                            // loop moves on without committing its staged blocks.
                            if (bSkipFile)
                            {
                                ntotalFail++;
                                szMissedFiles += szFile[i] + " Failed to upload\n";
                                continue;
                            }

                            // The blocks are committed only if the file still exists.
                            // GenerateSasUri works because the clients were built from a shared
                            // key credential, and the link grants read access for 30 days.
                            if (File.Exists(szFile[i]))
                            {
                                var blockIDs = (string[])blockIDArrayList.ToArray(typeof(string));
                                await blobClient.CommitBlockListAsync(blockIDs);
                                Uri blobSasURI = blobClient.GenerateSasUri(BlobSasPermissions.Read, DateTimeOffset.UtcNow.AddDays(30));
                                szLink = szLink + blobSasURI.ToString() + "\n\n";
                                // The stream is closed before the generated zip is deleted. The
                                // archive is kept when App.words[0] contains the specific
                                // application name, where zipFilePath points at App.szVidPath.
                                fileStream.Close();
                                if (File.Exists(MainWindow.zipFilePath) && szFile[i] == MainWindow.zipFilePath)
                                {
                                    if (!App.words[0].Contains("Evmera Video Repair"))
                                        File.Delete(MainWindow.zipFilePath);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A missing path in a single-file upload shows the missing-file dialog and
                    // aborts; in a batch it is only recorded as a failure.
                    if (!File.Exists(szFile[i]))
                    {
                        if (totalFiles == 1)
                        {
                            App.bCancel = true;
                            if (App.swObj != null)
                            {
                                FileUpload.MessageDialogBox MsgDlg = new FileUpload.MessageDialogBox(9, szFile[i]);
                                MsgDlg.Owner = App.swObj;
                                MsgDlg.ShowDialog();
                                App.swObj.Progressgrid.Visibility = Visibility.Collapsed;
                                App.swObj.Resultgrid.Visibility = Visibility.Visible;
                                App.swObj.MinimizeButton.Visibility = Visibility.Hidden;
                                App.swObj.ResultText.Content = "File upload aborted";
                                App.swObj.ResultText1.Visibility = Visibility.Hidden;
                                App.swObj.ResultText.Foreground = (SolidColorBrush)(new BrushConverter().ConvertFrom("#E71717"));
                            }
                            return "";
                        }
                        {
                            ntotalFail++;
                            szMissedFiles += szFile[i] + " Failed to upload\n";
                        }
                    }
                }
            }

            // Failure lines are written to errorlog.txt, replacing its content. When every file
            // failed, the abort result is shown with dialog kind 10 for several failures, or kind
            // 9 naming the first path for a single one.
            if (szMissedFiles != "")
            {
                using (StreamWriter sw = new StreamWriter(System.Environment.CurrentDirectory + "\\errorlog.txt"))
                {
                    sw.WriteLine(szMissedFiles);
                }
                if(ntotalFail == totalFiles)
                {
                    App.bCancel = true;
                    if (App.swObj != null)
                    {
                        App.swObj.Progressgrid.Visibility = Visibility.Collapsed;
                        App.swObj.Resultgrid.Visibility = Visibility.Visible;
                        App.swObj.MinimizeButton.Visibility = Visibility.Hidden;
                        App.swObj.ResultText.Content = "File upload aborted";
                        App.swObj.ResultText1.Visibility = Visibility.Hidden;
                        App.swObj.ResultText.Foreground = (SolidColorBrush)(new BrushConverter().ConvertFrom("#E71717"));

                        if (ntotalFail > 1)
                        {
                            FileUpload.MessageDialogBox MsgDlg = new FileUpload.MessageDialogBox(10, "");
                            MsgDlg.Owner = App.swObj;
                            // Show is non-modal, so the method returns while this dialog is still
                            // open.
                            MsgDlg.Show();
                        }
                        else
                        {
                            FileUpload.MessageDialogBox MsgDlg = new FileUpload.MessageDialogBox(9, szFile[0]);
                            MsgDlg.Owner = App.swObj;
                            MsgDlg.Show();
                        }
                    }
                    return "";
                }
                else if(ntotalFail < totalFiles)
                {
                    // A partial failure shows the failure dialog without the abort result and
                    // still returns the links gathered.
                    FileUpload.MessageDialogBox MsgDlg = new FileUpload.MessageDialogBox(10, "");
                    MsgDlg.Owner = App.swObj;
                    MsgDlg.Show();
                }
            }

            // Returns every accumulated link, including those from earlier calls, since szLink is
            // not reset here.
            return szLink;
        }
    }

}
