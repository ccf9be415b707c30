using System;
using System.Windows.Forms;

namespace ArduinoRCClientForPCCommon
{
    /// <summary>
    /// ProgramFilesPath is the folder of the running executable. ProgramDataPath is a folder under
    /// the all-users application data folder, where the remote XML files and pictures are read
    /// from.
    /// </summary>
    public class CommonPathes
    {
        /// <summary>
        /// The path of the program files is fixed.
        /// </summary>
        public static string ProgramFilesPath = Application.StartupPath;
        /// <summary>
        /// The path of the program data can change.
        /// </summary>
        public static string ProgramDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Arduino LIRC PC Tools");
    }
}
