/*
 * Works on a driver package through shared static state. LoadPackage extracts an archive with the
 * bundled 7za.exe into a temporary folder, or LoadFolder points at a folder already extracted;
 * either sets the working folder that every other method reads, so a load must come first. Callers
 * can then list and delete component folders, read the version and rewrite setup.cfg. RunSetup
 * launches the installer in place, while Repackage compresses the folder and joins it behind a
 * self-extracting stub into one executable. Stop can kill whichever 7za run is in progress.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace NVSlimmer
{
    class DriverManager
    {
        /// <summary>
        /// Kept in a field so Stop can reach the 7za process that LoadPackage or Repackage is
        /// waiting on.
        /// </summary>
        static Process SevenZipProc;
        static string WorkingPath;
        /// <summary>
        /// Cached driver version; each load clears it so DriverVersion parses setup.cfg again.
        /// </summary>
        static string Version;

        const bool Testing = true;

        public static void LoadPackage(string fileName)
        {
            Version = "";

            // The folder name comes from the current time to the second. Two loads in the same
            // second resolve to the same folder, which is then wiped first.
            WorkingPath = Path.Combine(Path.GetTempPath(), DateTime.Now.ToString("yyyyMMddHHmmss"));
            if (Directory.Exists(WorkingPath)) Directory.Delete(WorkingPath, true);
            
            // 7-Zip switches: x extracts with full paths, -o names the output folder (no space
            // after it) and -y answers yes to every prompt, so the hidden run never waits for
            // input.
            string Args = string.Format("x \"{0}\" -o\"{1}\" -y", fileName, WorkingPath);
            ProcessStartInfo psi = new ProcessStartInfo("7za.exe", Args) { UseShellExecute = false, CreateNoWindow = true };

            SevenZipProc = Process.Start(psi);
            SevenZipProc.WaitForExit();
            // The folder check also rejects a run that exits with zero but created no folder; a
            // run ended by Stop has a nonzero exit code and also throws here.
            if (SevenZipProc.ExitCode != 0 || !Directory.Exists(WorkingPath))
            {
                throw new Exception("An error occurred during decompression.\nMake sure the selected file is a valid NVIDIA driver package and you have enough free space on your temp drive.");
            }
        }

        public static void LoadFolder(string path)
        {
            Version = "";
            // The given folder becomes the working folder as is, with no extraction and no check
            // that it exists.
            WorkingPath = path;
        }

        public static string DriverVersion
        {
            get
            {
                if (Version == "")
                {
                    using (StreamReader sr = new StreamReader(Path.Combine(WorkingPath, "setup.cfg")))
                    {
                        // The version comes from fixed columns of the second line: six characters
                        // starting at index 42. A one-line file makes ReadLine return null and
                        // throw, a shorter second line throws ArgumentOutOfRangeException, and a
                        // missing setup.cfg throws FileNotFoundException.
                        sr.ReadLine();
                        Version = sr.ReadLine().Substring(42, 6);
                    }
                }
                return Version;
            }
        }

        public static void Stop()
        {
            // Kill on a process that has already exited would throw, hence the HasExited check; a
            // null field means no 7za run has started yet.
            if (SevenZipProc != null && !SevenZipProc.HasExited)
            {
                SevenZipProc.Kill();
            }
        }

        public static List<string> GetFolders()
        {
            // Directory.GetDirectories returns full paths, each WorkingPath joined with a
            // subfolder name, not bare names.
            return new List<string>(Directory.GetDirectories(WorkingPath));
        }

        public static void DeleteFolder(string folderName)
        {
            // folderName is joined to WorkingPath, so a bare name is expected; a rooted path would
            // replace WorkingPath entirely in Path.Combine.
            DeleteRecursiveFolder(Path.Combine(WorkingPath, folderName));
        }

        static void DeleteRecursiveFolder(string path)
        {
            // Depth-first: subfolders are removed before this folder's files and the folder
            // itself, because the non-recursive Directory.Delete needs an empty folder.
            string[] subFolders = Directory.GetDirectories(path);
            foreach (string subFolder in subFolders)
            {
                DeleteRecursiveFolder(subFolder);
            }

            string[] files = Directory.GetFiles(path);
            foreach (string file in files)
            {
                FileInfo fi = new FileInfo(file);
                // Resetting attributes first lets read-only files be deleted, which
                // FileInfo.Delete would otherwise refuse.
                fi.Attributes = FileAttributes.Normal;
                fi.Delete();
            }
            Directory.Delete(path);
        }

        /// <summary>
        /// Copies setup.cfg to newsetup.cfg line by line, dropping each line ending in File}}"/&gt;
        /// that comes after the &lt;manifest&gt; line; lines before it and the &lt;manifest&gt;
        /// line itself are always written.
        /// </summary>
        public static void PatchSetupCfg()
        {
            string fileName = Path.Combine(WorkingPath, "setup.cfg");
            StreamReader sr = new StreamReader(fileName);
            StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(fileName), "newsetup.cfg"));

            string line;
            bool fixing = false;
            bool skip;
            bool modified = false;

            while ((line = sr.ReadLine()) != null)
            {
                skip = false;
                if (fixing)
                {
                    if (Regex.IsMatch(line, "File}}\"/>$"))
                        skip = true;
                }
                else
                {
                    if (line.Trim() == "<manifest>") fixing = true;
                }
                
                if (!skip)
                {
                    sw.WriteLine(line);
                }
                else
                {
                    modified = true;
                }
            }

            sr.Close();
            sw.Close();

            // Only when some line was dropped does the original become setup.cfg.bak and the new
            // file take its name; an old backup is deleted first because File.Move throws if the
            // target exists. With nothing dropped, setup.cfg is left as it was.
            if (modified)
            {
                string backupFileName = fileName + ".bak";
                if (File.Exists(backupFileName)) File.Delete(backupFileName);
                File.Move(fileName, backupFileName);
                File.Move(Path.Combine(Path.GetDirectoryName(fileName), "newsetup.cfg"), fileName);
            }

        }

        public static void RunSetup()
        {
            ProcessStartInfo psi = new ProcessStartInfo("setup.exe");
            psi.WorkingDirectory = WorkingPath;
            Process proc = null;
            try
            {
                // Any failure to start setup.exe is swallowed, leaving proc null so the method
                // returns at once; otherwise it blocks until the installer exits.
                proc = Process.Start(psi);
            }
            catch
            {}
            if (proc != null) proc.WaitForExit();
        }

        public static void BrowseFolder()
        {
            Process.Start("explorer.exe", WorkingPath);
        }

        public static void Repackage(string fileName)
        {
            // Create temporary package folder
            // The suffix keeps it apart from a working folder that LoadPackage named in the same second.
            string packageDir = Path.Combine(Path.GetTempPath(), DateTime.Now.ToString("yyyyMMddHHmmss") + "_package");
            if (Directory.Exists(packageDir)) Directory.Delete(packageDir, true);
            Directory.CreateDirectory(packageDir);

            // Compress driver files
            string Args = string.Format("a temp.7z \"{0}\\*\"", WorkingPath);
            ProcessStartInfo psi = new ProcessStartInfo("7za.exe", Args) { UseShellExecute = false, CreateNoWindow = true };
            // With the working directory set to packageDir, the relative name temp.7z is created
            // there; the \* pattern adds the folder's contents rather than the folder itself.
            psi.WorkingDirectory = packageDir;

            SevenZipProc = Process.Start(psi);
            SevenZipProc.WaitForExit();
            if (SevenZipProc.ExitCode != 0)
            {
                throw new Exception("An error occurred during compression.\nMake sure you have enough free space on your temp drive.");
            }

            // Add SFX header and write config file
            string appPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string configPath = Path.Combine(appPath, "config.txt");
            StreamWriter sw = new StreamWriter(configPath);
            // The text between the Install markers is the config block of a 7-Zip SFX module.
            // Version is the cached field, so the title shows it only if DriverVersion was read
            // since the last load.
            sw.Write(";!@Install@!UTF-8!\n" +
                     "Title=\"NVIDIA driver " + Version + " x64\"\n" +
                     "BeginPrompt=\"This modified driver package has been generated with NVSlimmer.\\nProceed with installation?\"\n" +
                     ";!@InstallEnd@!");
            sw.Close();

            // Order matters: stub, then config, then archive, the layout in which the SFX module
            // finds its config and data appended after itself.
            string[] InputFilePaths = { Path.Combine(appPath, "7zsd_All_x64.sfx"), configPath, Path.Combine(packageDir, "temp.7z") };
            CombineMultipleFilesIntoSingleFile(InputFilePaths, fileName);
        }

        static void CombineMultipleFilesIntoSingleFile(string[] inputFilePaths, string outputFilePath)
        {
            // File.Create truncates any existing output; inputs are appended byte for byte in
            // array order, and a missing input throws with the output left partly written.
            using (Stream outputStream = File.Create(outputFilePath))
            {
                foreach (var inputFilePath in inputFilePaths)
                {
                    using (Stream inputStream = File.OpenRead(inputFilePath))
                    {
                        inputStream.CopyTo(outputStream);
                    }
                }
            }
        }
    }
}
