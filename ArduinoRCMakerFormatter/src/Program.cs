/*
 * Rewrites every RCRemote*.h header in the shared program-data folder, applying text substitutions
 * listed in a comma-separated configuration file beside the executable. Each header is copied to a
 * .tmp sibling, the original is deleted and recreated, and lines are read back from the copy.
 * Lines containing "#define" get every old,new pair applied in file order; other lines pass
 * through unchanged. Any exception ends the run silently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;

namespace ArduinoRCMakerFormatter
{
    class Program
    {
        /// <summary>
        /// Folder of the running executable, where ArduinoRCMakerFormatter.cfg is looked up.
        /// </summary>
        private static string ProgramFilesPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        private static string ProgramDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                                              + "\\Arduino LIRC PC Tools";

        static void Main(string[] args)
        {
            try
            {
                // get list of all files (*.h) in override definitions directory
                IEnumerable<string> OverrideFiles = Directory.EnumerateFiles(ProgramDataPath, "RCRemote*.h");

                // The copy is made before the delete so the StreamWriter below can recreate the
                // header while its old content is still readable from the .tmp file.
                foreach (string OverrideFile in OverrideFiles)
                {
                    // generate temp file name
                    string TempFile = Path.GetDirectoryName(OverrideFile) + "\\"
                                    + Path.GetFileNameWithoutExtension(OverrideFile)
                                    + ".tmp";
                    // make copy of the file
                    File.Copy(OverrideFile, TempFile, true);
                    // delete the file itself
                    File.Delete(OverrideFile);

                    // open original file
                    using (StreamReader OverrideDefsInput = File.OpenText(TempFile))
                    {
                        // create output stream
                        using (StreamWriter OverrideDefsOutput = new StreamWriter(OverrideFile))
                        {
                            string LineString = string.Empty;

                            // read file line by line
                            while ((LineString = OverrideDefsInput.ReadLine()) != null)
                            {
                                // The configuration is reopened and reread for every header line,
                                // so each line sees every pair.
                                using (StreamReader OldNewDefs = File.OpenText(ProgramFilesPath
                                                                              + "\\ArduinoRCMakerFormatter.cfg"))
                                {
                                    string LineOld;
                                    string[] StringArray;

                                    // read formatter configuration file line by line
                                    while ((LineOld = OldNewDefs.ReadLine()) != null)
                                    {
                                        // Only the first two fields are used; a line without a
                                        // comma makes StringArray[1] throw, and the outer catch
                                        // then skips all remaining headers.
                                        StringArray = LineOld.Split(',');
                                        // Pairs apply in sequence to the already changed line, so
                                        // "A,B" followed by "B,C" turns "#define A" into "#define
                                        // C".
                                        if (LineString.Contains("#define"))
                                        {
                                            string OldText = StringArray[0];
                                            string NewText = StringArray[1];

                                            // format line
                                            LineString = LineString.Replace(OldText, NewText);
                                        }
                                    }
                                }
                                // update file
                                OverrideDefsOutput.WriteLine(LineString);
                            }
                        }
                    }
                    // delete temp file
                    File.Delete(TempFile);
                }
            }
            catch
            {
                // prevent crash of Program Maker
            }
        }
    }
}
