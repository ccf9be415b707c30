/*
 * Runs the two console programs through mono against header files written into their shared data
 * folder, then checks the files they produce. Each test instance uses its own eight-character name
 * prefix, so its headers can be found and deleted in Dispose without touching other files in that
 * folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ArduinoLIRCPCTools.Tests
{
    /// <summary>
    /// Starts the built programs under mono as their users do, on RCRemote*.h files in their data folder.
    /// </summary>
    [Collection("ProgramData folder")]
    public class ConsoleProgramsTests : IDisposable
    {
        private static readonly string mDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Arduino LIRC PC Tools");
        /// <summary>
        /// For example "Test1a2b3c4d"; the A and B remotes below also start with it, so Dispose's
        /// pattern removes them too.
        /// </summary>
        private readonly string mName = "Test" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public ConsoleProgramsTests()
        {
            Directory.CreateDirectory(mDataFolder);
        }

        public void Dispose()
        {
            foreach (string file in Directory.GetFiles(mDataFolder, "RCRemote" + mName + "*"))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Writes a minimal header: include guard, include line, one key define, the key array, the
        /// endif and a trailing comment, in that order. The tests check which of these parts are
        /// copied or rewritten.
        /// </summary>
        private string WriteRemote(string name, string code)
        {
            string file = Path.Combine(mDataFolder, "RCRemote" + name + ".h");
            File.WriteAllText(file,
                "#ifndef RCREMOTE_" + name + "_H\n" +
                "#include \"RCCommonRemotes.h\"\n" +
                "#define LIRC_RC_" + name + "_KEY_POWER " + code + "\n" +
                "const unsigned long LIRC_RC_" + name + "_Key_Codes[] = { LIRC_RC_" + name + "_KEY_POWER };\n" +
                "#endif\n" +
                "// after the endif\n");
            return file;
        }

        private static void Run(string program)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program));
            start.UseShellExecute = false;
            // Asks mono to match file paths without regard to case or separator style.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(start))
            {
                // Only checks that the program ends within a minute; its exit code is not checked.
                Assert.True(process.WaitForExit(60000));
            }
        }

        [Fact]
        public void InoFileMaker_WritesTheSketchWithEachRemote()
        {
            string a = mName + "A";
            string b = mName + "B";
            WriteRemote(a, "0x20DF10EF");
            WriteRemote(b, "0x10EF");
            string sketchFolder = Path.Combine(mDataFolder, "ArduinoLIRC");
            // Remembered so the finally block deletes the sketch folder only when this test
            // created it.
            bool existed = Directory.Exists(sketchFolder);

            try
            {
                Run("ArduinoRCInoFileMaker.exe");

                string sketch = File.ReadAllText(Path.Combine(sketchFolder, "ArduinoLIRC.ino"));
                // Reads the remote number the sketch defines for each of the two names; a missing
                // define leaves an empty group, and int.Parse then throws.
                int[] numbers = new[] { a, b }.Select(name => int.Parse(Regex.Match(sketch, "#define LIRC_REMOTE_CONTROL_" + name + " (\\d+)\r\n").Groups[1].Value)).ToArray();
                Assert.NotEqual(numbers[0], numbers[1]);
                // Other headers may already be in the folder, so the numbers are only checked to
                // be distinct and within 0 to the header count minus one.
                Assert.All(numbers, n => Assert.InRange(n, 0, Directory.GetFiles(mDataFolder, "RCRemote*.h").Length - 1));
                Assert.DoesNotContain("<!!!", sketch);
                foreach (string name in new[] { a, b })
                {
                    Assert.Contains("\n#define LIRC_RC_" + name + "_KEY_POWER ", sketch);
                    Assert.Contains("const unsigned long LIRC_RC_" + name + "_Key_Codes[] = { LIRC_RC_" + name + "_KEY_POWER };", sketch);
                    // Each remote needs a switch case that reads its key codes array.
                    Assert.Contains("case LIRC_REMOTE_CONTROL_" + name + ":\r\n         tempRCKeyCodes = LIRC_RC_" + name + "_Key_Codes[code];", sketch);
                    // The guard, the include, the endif and the trailing comment must all be
                    // stripped from the copied headers.
                    Assert.DoesNotContain("RCREMOTE_" + name + "_H", sketch);
                }
                Assert.DoesNotContain("#include", sketch);
                Assert.DoesNotContain("#endif", sketch);
                Assert.DoesNotContain("after the endif", sketch);
            }
            finally
            {
                if (!existed)
                {
                    Directory.Delete(sketchFolder, true);
                }
            }
        }

        [Fact]
        public void MakerFormatter_TrimsTheZeroPaddingOfDefinedCodesOnly()
        {
            string file = WriteRemote(mName, "0x0000000020DF10EF");
            File.AppendAllText(file, "// 0x0000000020DF10EF\n");

            Run("ArduinoRCMakerFormatter.exe");

            string[] lines = File.ReadAllLines(file);
            // Only the define line, at index 2, loses its leading zeros.
            Assert.Equal("#define LIRC_RC_" + mName + "_KEY_POWER 0x20DF10EF", lines[2]);
            Assert.Equal("// 0x0000000020DF10EF", lines[6]);
            // No .tmp file may be left next to the header once the formatter has finished.
            Assert.False(File.Exists(Path.ChangeExtension(file, ".tmp")));
        }
    }
}
