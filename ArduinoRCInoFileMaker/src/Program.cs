/*
 * Generates one Arduino sketch from a template and the RCRemote*.h headers in the common data
 * folder. For each header, Main takes the remote name from the file name, copies the header's
 * remote data, and builds a numbered #define and a switch case. Each of the three kinds of text is
 * concatenated across all headers and replaces its marker in the template.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Reflection;

namespace ArduinoRCInoFileMaker
{
   class Program
   {
      /// <summary>
      /// The template is read from beside the running executable, while headers and the output
      /// sketch live under the common application data folder.
      /// </summary>
      private static string ProgramFilesPath = Path.GetDirectoryName(
        Assembly.GetEntryAssembly().Location);

      private static string ProgramDataPath = Environment.GetFolderPath(
         Environment.SpecialFolder.CommonApplicationData) +
            "\\Arduino LIRC PC Tools";

      private static string GetRCDataFromFileName(string fileName)
      {
         StringBuilder sb = new StringBuilder();

         using (StreamReader sr = File.OpenText(ProgramDataPath + "\\" + fileName))
         {
            string s = string.Empty;
            // Lines after the RCCommonRemotes.h include line are copied up to the next line
            // containing #endif; neither of those two lines is copied.
            bool bInclude = false;
            while ((s = sr.ReadLine()) != null)
            {
               if (s.Contains("#include \"RCCommonRemotes.h\""))
               {
                  bInclude = true;
               }
               else
               {
                  if (s.Contains("#endif"))
                  {
                     bInclude = false;

                  }
                  if (bInclude)
                  {
                     sb.AppendLine(s);
                  }
               }
            }
         }

         return (sb.ToString());
      }

      private static string GenerateDefs(string name, int num)
      {
         string strDefs =
            "#define LIRC_REMOTE_CONTROL_<name> <num>\r\n";

         // For example, name "Sony" and num 0 give "#define LIRC_REMOTE_CONTROL_Sony 0".
         return (strDefs.Replace("<name>", name).Replace("<num>", num.ToString()));
      }

      private static string GenerateCases(string name)
      {
         string strCases =
         "\r\n      case LIRC_REMOTE_CONTROL_<name>:\r\n" +
         "         tempRCKeyCodes = LIRC_RC_<name>_Key_Codes[code];\r\n" +
         "         break;\r\n";

         return (strCases.Replace("<name>", name));
      }

      private static string GetRCNameFromFileName(string fileName)
      {
         // "RCRemoteSony.h" becomes "Sony"; every occurrence is removed, so ".h" inside a name is
         // dropped too.
         return (fileName.Replace("RCRemote", "").Replace(".h", ""));
      }

      static void Main(string[] args)
      {
         try
         {
            IEnumerable<string> rcFiles = Directory.EnumerateFiles(ProgramDataPath, "RCRemote*.h");

            string templateFile = ProgramFilesPath + "\\ArduinoLIRCTemplate.dat";
            string arduinoIDEFile = ProgramDataPath + "\\ArduinoLIRC\\ArduinoLIRC.ino";
         
            string allRCData = String.Empty;
            string allRCDefs = string.Empty;
            string allRCCases = string.Empty;

            // Numbers start at 0 and follow the order in which the directory returns files.
            int RCNum = 0;

            string templateData = File.ReadAllText(templateFile);

            string data = string.Empty;
            string defs = string.Empty;
            string cases = string.Empty;

            foreach (string rcFile in rcFiles)
            {
               string RCName = GetRCNameFromFileName(Path.GetFileName(rcFile));

               data = GetRCDataFromFileName(Path.GetFileName(rcFile));

               defs = GenerateDefs(RCName, RCNum++);

               cases = GenerateCases(RCName);

               allRCData += data;
               allRCDefs += defs;
               allRCCases += cases;
            }

            // StreamWriter throws if the ArduinoLIRC folder does not exist.
            if (!Directory.Exists(Path.GetDirectoryName(arduinoIDEFile)))
            {
               Directory.CreateDirectory(Path.GetDirectoryName(arduinoIDEFile));
            }

            // An existing sketch at this path is overwritten.
            using (StreamWriter sw = new StreamWriter(arduinoIDEFile))
            {
               // If a marker is missing from the template, that text is silently left out.
               sw.Write(
                  templateData.Replace(
                  "<!!!Replace With Remotes Data!!!>", allRCData).Replace(
                  "<!!!Replace With #define LIRC_REMOTE_CONTROL_*!!!>", allRCDefs).Replace(
                  "<!!!Replace With case LIRC_REMOTE_CONTROL_*:!!!>", allRCCases));
            }
         }
         catch
         {
         }
      }
   }
}
