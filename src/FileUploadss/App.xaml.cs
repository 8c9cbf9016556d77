/*
 * Runs a tray-resident uploader whose behaviour depends on '$'-separated command-line text naming
 * the calling product, a video path and an ID. RecoverCrash parses that text into the shared
 * static fields and prepares a hidden MainWindow. OnStartup then does one of three things: it adds
 * only the tray icon, it shows the window at once, or it starts a one-second timer that waits for
 * the "sf-recovery" process to exit before showing the window. Double-clicking the tray icon
 * reopens the shared SubWindow while an upload runs. Caught failures go to LogFile with a method
 * name and a stack-trace line number.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.IO;
using System.Windows.Threading;

namespace FileUploadss
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Second '$'-separated field of the command line, set by RecoverCrash.
        /// </summary>
        public static String szVidPath = "";
        /// <summary>
        /// Third '$'-separated field; when it is the last field it keeps the trailing space
        /// RecoverCrash appends after every argument.
        /// </summary>
        public static String szUID = "";
        /// <summary>
        /// words[0] holds the calling product's name and is checked again in OnStartup after
        /// RecoverCrash returns true.
        /// </summary>
        public static String[] words;
        /// <summary>
        /// Set by RecoverCrash, either to the application's existing MainWindow or to a new hidden,
        /// minimized one.
        /// </summary>
        public static MainWindow main = null;
        /// <summary>
        /// Created when the App type initializes and reopened by a tray double-click.
        /// </summary>
        public static SubWindow swObj  = new SubWindow("");
        public static Boolean bCancel = false;
        public static Boolean bRetry = false;
        public static double nPercent = 0.0;
        public static Boolean bYesClicked = false;
        /// <summary>
        /// Must be true for a tray double-click to reopen swObj.
        /// </summary>
        public static Boolean bUploading = false;

        public static NotifyIcon trayIcon;

        /// <summary>
        /// Used only on the Data Recovery path, to poll for the sf-recovery process.
        /// </summary>
        public static DispatcherTimer timer = new DispatcherTimer();

        protected override void OnStartup(StartupEventArgs e)
        {
            // RecoverCrash returns false for an unrecognised product name or a parse failure, and
            // then only the tray icon is created.
            if (!RecoverCrash(e.Args))
            {
                try
                {
                    String szCurDir = Environment.CurrentDirectory;
                    // For example, a BaseDirectory of C:\App\bin\ gives pInfo C:\App\bin and a
                    // parent of C:\App, so the icon path becomes C:\App\reporting\Images\RVDR.ico.
                    DirectoryInfo pInfo = new FileInfo(AppDomain.CurrentDomain.BaseDirectory).Directory;
                    DirectoryInfo pParentInfo = pInfo == null ? null : pInfo.Parent;
                    // With no parent directory, the path is built from the current working
                    // directory instead.
                    if (pParentInfo != null)
                    {
                        szCurDir = pParentInfo.FullName;
                    }
                    szCurDir += "\\reporting\\Images\\RVDR.ico";
                    trayIcon = new NotifyIcon();
                    trayIcon.Icon = new System.Drawing.Icon(szCurDir);
                    trayIcon.Visible = true;
                    trayIcon.Text = "Evmera Error Report - File Uploader";
                    trayIcon.DoubleClick += TrayIconDoubleClicked;
                }
                catch (Exception ex)
                {
                    // A missing or unreadable icon file ends up here and startup continues.
                    App.LogFile(ex.Message, ex.LineNumber(), "Onstartup");
                }
            }
            else
            {
                // RecoverCrash returns true only for the Video Repair or Data Recovery names, so
                // the else branch below is the Data Recovery case.
                if (words[0].Contains("Evmera Video Repair"))
                {
                    String szCurDir = Environment.CurrentDirectory;
                    DirectoryInfo pInfo = new FileInfo(AppDomain.CurrentDomain.BaseDirectory).Directory;
                    DirectoryInfo pParentInfo = pInfo == null ? null : pInfo.Parent;
                    if (pParentInfo != null)
                    {
                        szCurDir = pParentInfo.FullName;
                    }
                    szCurDir += "\\reporting\\Images\\RVDR.ico";
                    trayIcon = new NotifyIcon();
                    trayIcon.Icon = new System.Drawing.Icon(szCurDir);
                    trayIcon.Visible = true;
                    trayIcon.Text = "Evmera Error Report - File Uploader";
                    trayIcon.DoubleClick += TrayIconDoubleClicked;
                    // main is non-null here because RecoverCrash assigns it before returning true.
                    main.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    main.WindowState = WindowState.Normal;
                    main.Activate();
                    main.Show();
                }
                else
                {
                    // Showing the window is deferred until timer_Tick finds no sf-recovery
                    // process.
                    timer.Interval = TimeSpan.FromSeconds(1);
                    timer.Tick += timer_Tick;
                    timer.Start();
                }
            }
        }

        private void TrayIconDoubleClicked(object sender, System.EventArgs e)
        {
            // Does nothing unless an upload is in progress and the window is currently hidden.
            if(swObj != null && bUploading == true && !swObj.IsVisible)
            {
                swObj.Show();
            }
        }

        private Boolean RecoverCrash(String[] par)
        {
            try
            {
                int number = par.Count();
                String szAppName = "";
                // Arguments are rejoined with a space after each one, e.g. ["Evmera", "Video",
                // "Repair$C:\v.mp4$42"] becomes "Evmera Video Repair$C:\v.mp4$42 ".
                for(int i = 0; i < number; i++)
                {
                    szAppName = szAppName + par[i] + " ";
                }
                // The example splits into "Evmera Video Repair", "C:\v.mp4" and "42 ".
                words = szAppName.Split('$');
                // Split returns at least one element, so this branch is taken. With fewer than two
                // '$', reading words[1] or words[2] throws, and the catch below returns false.
                if (words.Count() != 0)
                {
                    szVidPath = words[1];
                    szUID = words[2];
                    // The window is prepared before the name check, so even an unrecognised
                    // product leaves a hidden MainWindow in main.
                    main = System.Windows.Application.Current.MainWindow as MainWindow;
                    if (main == null)
                    {
                        main = new MainWindow();
                        main.WindowState = WindowState.Minimized;
                        main.Hide();
                    }
                    // Contains is used, so the product name may be surrounded by other text in the
                    // first field.
                    if (words[0].Contains("Evmera Data Recovery Software"))
                    {
                        return true;
                    }
                    else if (words[0].Contains("Evmera Video Repair"))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch(Exception e)
            {
                App.LogFile(e.Message, e.LineNumber(), "recovercrash");
                return false;
            }

        }

        void timer_Tick(object sender, EventArgs e)
        {
            // The process name is given without extension. While any such process runs, the tick
            // does nothing.
            if(System.Diagnostics.Process.GetProcessesByName("sf-recovery").Length == 0)
            {
                try
                {
                    // The timer is stopped first so the window is shown only once; if a later step
                    // throws, polling does not resume.
                    timer.Stop();
                    String szCurDir = Environment.CurrentDirectory;
                    DirectoryInfo pInfo = new FileInfo(AppDomain.CurrentDomain.BaseDirectory).Directory;
                    DirectoryInfo pParentInfo = pInfo == null ? null : pInfo.Parent;
                    if (pParentInfo != null)
                    {
                        szCurDir = pParentInfo.FullName;
                    }
                    szCurDir += "\\reporting\\Images\\RVDR.ico";
                    trayIcon = new NotifyIcon();
                    trayIcon.Icon = new System.Drawing.Icon(szCurDir);
                    trayIcon.Visible = true;
                    trayIcon.Text = "Evmera Error Report - File Uploader";
                    trayIcon.DoubleClick += TrayIconDoubleClicked;
                    main.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    main.WindowState = WindowState.Normal;
                    main.Activate();
                    main.Show();
                }
                catch(Exception ex)
                {
                    App.LogFile(ex.Message, ex.LineNumber(), "timer_tick");
                }
            }
        }

        public static void LogFile(String sExceptionName, int nErrorLineNo, String methodname)
        {
			// sExceptionName: Exception Name or Error Message which you want to put in log file
			// nErrorLineNo: Error Line Number
			// methodname: Method Name
            try
            {
                lock(new Object())
                {
                    StreamWriter log;
                    String szCurDir = Environment.CurrentDirectory;
                    DirectoryInfo pInfo = new FileInfo(AppDomain.CurrentDomain.BaseDirectory).Directory;
                    DirectoryInfo pParentInfo = pInfo == null ? null : pInfo.Parent;
                    if (pParentInfo != null)
                    {
                        szCurDir = pParentInfo.FullName;
                    }
                    // The subfolder follows the operating system's bitness, not the process's,
                    // e.g. C:\App\64\logfile.log.
                    if(Environment.Is64BitOperatingSystem)
                    {
                        szCurDir += "\\64\\logfile.log";
                    }
                    else
                    {
                        szCurDir += "\\32\\logfile.log";                        
                    }

                    

                    // A new file is created on the first call, and later calls append to it.
                    if (!File.Exists(szCurDir))
                    {
                        log = new StreamWriter(szCurDir);
                    }
                    else
                    {
                        log = File.AppendText(szCurDir);
                    }
                    // An empty message writes nothing, although the file is still created or
                    // opened.
                    if (sExceptionName != "")
                    {
                        log.WriteLine("Exception Name:" + sExceptionName);
                        log.WriteLine("Error Line No.:" + nErrorLineNo.ToString());
                        log.WriteLine("Method Name:" + methodname);
                        // Writing "\n" plus the line terminator leaves blank lines between
                        // entries.
                        log.WriteLine("\n");

                    }
                    // Disposing flushes and closes the file after each entry. Any error in this
                    // method is swallowed by the empty catch.
                    log.Dispose();
                }
            }
            catch (Exception e1)
            {
            }
        }
    }
}
