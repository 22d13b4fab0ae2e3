/*
 * Builds the app from a data folder and a language, starts a native installer download and frees
 * the native download object when released. Main takes four arguments (data folder, language,
 * source URL, target file), polls the download every 100 ms, prints the outcome and returns 0 on
 * success or 1 on failure.
 */
using System;
using System.Threading;

namespace SyvoRix
{
    public partial class CiceApp
    {
        public CiceApp(string appDataFolder, string language)
        {
            appDataFolderFromMsi = appDataFolder;
            currentLanguage = language;
        }

        ~CiceApp()
        {
            this.Dispose(false);
        }

        public void downloadInstaller(string url, string file)
        {
            unsafe
            {
                m_pDownloadInstallerFromThread = WExecThreadPlusPlusExports.WExecThreadPlusPlusExports.DownloadInstaller(url, file);
            }
        }

        unsafe void ReleaseNativeResources()
        {
            // Setting the pointer to null after deletion makes a second call do nothing.
            if (null != m_pDownloadInstallerFromThread)
            {
                WExecThreadPlusPlusExports.WExecThreadPlusPlusExports.DeleteDownloadInstaller(m_pDownloadInstallerFromThread);
                m_pDownloadInstallerFromThread = null;
            }
        }

        public static int Main(string[] args)
        {
            // Fewer than four arguments throw IndexOutOfRangeException before anything starts.
            using (CiceApp app = new CiceApp(args[0], args[1]))
            {
                bool success = false;
                app.downloadInstaller(args[2], args[3]);
                while (!app.isDownloadFinished(ref success))
                    Thread.Sleep(100);
                Console.WriteLine(app.getCurrentLanguage() + " " + app.getAppDataFolder() + ": "
                    + (success ? "downloaded" : "download failed"));
                return success ? 0 : 1;
            }
        }
    }
}
