using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NVSlimmer.Tests
{
    /// <summary>
    /// Writes a small unpacked driver package: a setup.cfg and a few component folders, each with a file.
    /// </summary>
    static class TestPackage
    {
        public static readonly string[] Folders = { "PhysX", "FancyExtras", "NV3DVisionUSB.Driver", "GFExperience.NvStreamSrv", "Display.Driver", "NV3DVision", "GFExperience", "NVI2" };

        public const string SetupCfg =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
            "<setup title=\"${{ProductTitle}}\" version=\"551.86\">\n" +
            "  <file name=\"${{LicenseFile}}\"/>\n" +
            "  <manifest>\n" +
            "    <file name=\"${{EulaHtmlFile}}\"/>\n" +
            "    <file name=\"setup.exe\"/>\n" +
            "    <file name=\"${{FunctionsFile}}\"/>\n" +
            "  </manifest>\n" +
            "</setup>\n";

        public static string Create(string setupCfg = SetupCfg)
        {
            string path = Path.Combine(Path.GetTempPath(), "nvslimmer-test-" + Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            File.WriteAllText(Path.Combine(path, "setup.cfg"), setupCfg);
            foreach (string folder in Folders)
            {
                Directory.CreateDirectory(Path.Combine(path, folder));
                File.WriteAllText(Path.Combine(path, folder, "file.txt"), folder);
            }
            return path;
        }

        /// <summary>
        /// Packs a new package into a .7z archive beside it, as the driver package .exe holds it.
        /// </summary>
        public static string CreateArchive()
        {
            string path = Create();
            SevenZip("a \"" + path + ".7z\" \"" + path + "/*\"");
            return path + ".7z";
        }

        /// <summary>
        /// Runs 7za, the stand-in on PATH, and returns what it prints.
        /// </summary>
        public static string SevenZip(string args)
        {
            ProcessStartInfo psi = new ProcessStartInfo("7za.exe", args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process proc = Process.Start(psi))
            {
                string output = proc.StandardOutput.ReadToEnd();
                proc.WaitForExit();
                Assert.Equal(0, proc.ExitCode);
                return output;
            }
        }
    }
}
