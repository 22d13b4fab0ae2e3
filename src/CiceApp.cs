/*
 * Holds the installer's state: native pointers to helper objects for the single-copy flag, process
 * launching, installer download and configuration, plus language and folder strings. Callers read
 * the current language and app-data folder, set the installation folder, and poll
 * isDownloadFinished until the background download reports completion. Disposal routes both paths
 * of the dispose pattern to ReleaseNativeResources.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows;
using ATL;
using Otsdf.CppSupport;

namespace SyvoRix
{
    public partial class CiceApp : IDisposable
    {
        unsafe CSystemWideFlag* m_pTormeraRunning;                          // so we can make sure only a single copy is installed concurrently
        unsafe CStartProcessFromThread* m_pProcessThread;                   // for running processes
        unsafe CDownloadInstallerFromThread* m_pDownloadInstallerFromThread; // for downloading installers
        public bool m_bUpdateExistingTormera;
        System.Int32 m_RetCode;
        UInt16 m_iLangID;
        unsafe CConfigFile* m_pConfigFile;
        unsafe RSConfig* m_pRSConfig;
        String currentLanguage;
        Int32 currentLanguageID;
        List<String> m_AvailableLanguages;
        String installationFolder;
        String appDataFolderFromMsi;
        String regKeyNameFromMsi;
        String msiLogFile;
        unsafe void* tormeraProcessHandle;

        public void setInstallationFolder(string folder)
        {
            installationFolder = folder;
        }

        /// <summary>
        /// Returns false while no download object exists or it has not completed, and leaves
        /// success untouched in that case. Only once the download is complete is success
        /// overwritten with the download's own result. So a caller polling every second sees false,
        /// false, then true with success set.
        /// </summary>
        public bool isDownloadFinished(ref bool success)
        {
            unsafe
            {
                if ((null != m_pDownloadInstallerFromThread)
                    && WExecThreadPlusPlusExports.WExecThreadPlusPlusExports.DownloadInstallerIsCompleted(
                            m_pDownloadInstallerFromThread))
                {
                    success = WExecThreadPlusPlusExports.WExecThreadPlusPlusExports.DownloadInstallerWasSuccessful(
                        m_pDownloadInstallerFromThread);

                    return true;
                }
                else
                {
                    return false;
                }
            }            
        }

        public String getCurrentLanguage()
        {
            return currentLanguage;
        }

        public String getAppDataFolder()
        {
            return appDataFolderFromMsi;
        }

        /// <summary>
        /// The CString is converted to a wide-character pointer, and new string copies those
        /// characters into a managed string before showing it.
        /// </summary>
        unsafe void ShowMessageBox(ATL.CString* message)
        {
            MessageBox.Show(new string(ATLSupport.ATLSupport.CStringToWCharT(message)));
        }

        /// <summary>
        /// Both branches end in ReleaseNativeResources: disposing true reaches it through
        /// DisposeManagedResources, and false calls it directly.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                this.DisposeManagedResources();
            else
            {
                this.ReleaseNativeResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Runs after native cleanup so the garbage collector skips finalization for this
            // already-disposed object.
            GC.SuppressFinalize(this);
        }

        private void DisposeManagedResources()
        {
            this.ReleaseNativeResources();
        }
    }
}
