/*
 * Drives the download flow through file URIs of random temp paths, so no network is needed. One
 * test checks isDownloadFinished before, during and after a download object exists, and the other
 * runs Main and compares the copied file.
 */
using System;
using System.IO;
using System.Threading;
using SyvoRix;
using Xunit;

public class CiceAppTests
{
    static string TempPath()
    {
        return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    }

    [Fact]
    public void IsDownloadFinishedAnswersOnlyWhileADownloadObjectExists()
    {
        CiceApp app = new CiceApp("appdata", "en-US");
        bool success = true;
        Assert.False(app.isDownloadFinished(ref success));
        Assert.True(success);

        // The source path is never created, so the download fails and success ends false.
        app.downloadInstaller(new Uri(TempPath()).AbsoluteUri, TempPath());
        while (!app.isDownloadFinished(ref success))
            Thread.Sleep(10);
        Assert.False(success);

        app.Dispose();
        Assert.False(app.isDownloadFinished(ref success));
    }

    [Fact]
    public void MainDownloadsTheInstaller()
    {
        string source = TempPath(), target = TempPath();
        File.WriteAllText(source, "installer");
        Assert.Equal(0, CiceApp.Main(new[] { "appdata", "en-US", new Uri(source).AbsoluteUri, target }));
        Assert.Equal("installer", File.ReadAllText(target));
    }
}
