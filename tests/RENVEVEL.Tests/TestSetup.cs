using System;
using System.IO;
using System.Text;
using Xunit;

// CmnProc.IniFile and Country hold static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RENVEVEL.Tests
{
    static class TestStart
    {
        // As at the program's start (ConfigCommonData), the logger is set up before anything logs,
        // so its line limit is the default and no other test archives the log.
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init() => Utilities.Logger.Init(true);
    }

    /// <summary>A fresh INI file in a folder of its own, made the program's INI when asked.</summary>
    static class TestIni
    {
        static TestIni()
        {
            // Code page 932 (Shift-JIS) is built into .NET Framework; .NET needs the provider.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public static string NewPath()
        {
            string dir = Path.Combine(Path.GetTempPath(), "vts-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, "VTS.ini");
        }

        public static Utilities.IniFileOperation Use(string text = "")
        {
            string path = NewPath();
            File.WriteAllText(path, text, Encoding.UTF8);
            CmnProc.VtsIniPath = path;
            CmnProc.IniFile = new Utilities.IniFileOperation(path);
            return CmnProc.IniFile;
        }
    }
}
