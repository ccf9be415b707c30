using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ArduinoRCClientForPCCommon;

namespace ArduinoLIRCPCTools.Tests
{
    /// <summary>
    /// A temporary folder that CommonPathes.ProgramDataPath points at while a test runs.
    /// </summary>
    public abstract class ProgramDataFolder : IDisposable
    {
        protected readonly string mFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Read when the field is initialised, before the constructor overrides it, so Dispose
        /// restores the value in force before the test.
        /// </summary>
        private readonly string mOldProgramDataPath = CommonPathes.ProgramDataPath;

        protected ProgramDataFolder()
        {
            Directory.CreateDirectory(mFolder);
            // The path is static, so classes that set it share an xUnit collection and are not run
            // in parallel.
            CommonPathes.ProgramDataPath = mFolder;
        }

        public virtual void Dispose()
        {
            CommonPathes.ProgramDataPath = mOldProgramDataPath;
            Directory.Delete(mFolder, true);
        }

        /// <summary>
        /// Writes a definition with two keys: Power (area 0.25, 0.5, 0.25, 0.25) and Volume+ (area all zeros).
        /// </summary>
        protected string WriteDefinition(string name, byte code)
        {
            string file = Path.Combine(mFolder, name + ".xml");
            File.WriteAllText(file,
                "<RemoteControl><Name>" + name + "</Name><Code>" + code + "</Code><PictureFilePath>" + name + ".png</PictureFilePath><Keys>" +
                "<Key><Name>Power</Name><Code>7</Code><SensitiveArea><X>0.25</X><Y>0.5</Y><Width>0.25</Width><Height>0.25</Height></SensitiveArea></Key>" +
                "<Key><Name>Volume+</Name><Code>8</Code><SensitiveArea><X>0</X><Y>0</Y><Width>0</Width><Height>0</Height></SensitiveArea></Key>" +
                "</Keys></RemoteControl>");
            return file;
        }

        /// <summary>
        /// Writes the definition's picture, a 100x80 RGBA PNG.
        /// </summary>
        protected void WritePicture(string name)
        {
            // Only the size matters: 100x80 becomes the size of the PBRemoteControl.
            using (Bitmap picture = new Bitmap(100, 80, PixelFormat.Format32bppArgb))
            {
                picture.Save(Path.Combine(mFolder, name + ".png"), ImageFormat.Png);
            }
        }
    }
}
