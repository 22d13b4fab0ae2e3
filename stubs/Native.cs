// Stand-in for the native C++ parts (ATL, Otsdf.CppSupport, WExecThread++), which are not here.
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using Otsdf.CppSupport;

namespace ATL
{
    public unsafe struct CString
    {
        public char* m_pszData;
    }
}

namespace ATLSupport
{
    public static unsafe class ATLSupport
    {
        public static char* CStringToWCharT(ATL.CString* str)
        {
            return str->m_pszData;
        }
    }
}

namespace Otsdf.CppSupport
{
    public struct CSystemWideFlag { }
    public struct CStartProcessFromThread { }
    public struct CConfigFile { }
    public struct RSConfig { }

    public struct CDownloadInstallerFromThread
    {
        public int m_iState; // 0 running, 1 succeeded, 2 failed
    }
}

namespace WExecThreadPlusPlusExports
{
    public static unsafe class WExecThreadPlusPlusExports
    {
        public static CDownloadInstallerFromThread* DownloadInstaller(string url, string file)
        {
            IntPtr p = Marshal.AllocHGlobal(sizeof(CDownloadInstallerFromThread));
            ((CDownloadInstallerFromThread*)p)->m_iState = 0;
            new Thread(() =>
            {
                int state = 1;
                try
                {
                    using (WebClient client = new WebClient())
                        client.DownloadFile(url, file);
                }
                catch (Exception)
                {
                    state = 2;
                }
                Volatile.Write(ref ((CDownloadInstallerFromThread*)p)->m_iState, state);
            }).Start();
            return (CDownloadInstallerFromThread*)p;
        }

        public static bool DownloadInstallerIsCompleted(CDownloadInstallerFromThread* p)
        {
            return Volatile.Read(ref p->m_iState) != 0;
        }

        public static bool DownloadInstallerWasSuccessful(CDownloadInstallerFromThread* p)
        {
            return Volatile.Read(ref p->m_iState) == 1;
        }

        public static void DeleteDownloadInstaller(CDownloadInstallerFromThread* p)
        {
            while (!DownloadInstallerIsCompleted(p))
                Thread.Sleep(10);
            Marshal.FreeHGlobal((IntPtr)p);
        }
    }
}
