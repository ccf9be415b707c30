/*
 * Loads remote control definitions from XML files in the temporary data folder and saves them
 * back, either one at a time through RemoteControlInfo or all together through
 * RemoteControlsCollection. The base class points CommonPathes.ProgramDataPath at that folder, so
 * the collection reads only the definitions these tests write.
 */
using System.IO;
using System.Linq;
using ArduinoRCClientForPCCommon;
using Xunit;

namespace ArduinoLIRCPCTools.Tests
{
    [Collection("ProgramDataPath")]
    public class RemoteControlDefinitionTests : ProgramDataFolder
    {
        [Fact]
        public void RemoteControlInfo_LoadsADefinition_AndSavesAChangedAreaBack()
        {
            string file = WriteDefinition("LG", 3);

            RemoteControlInfo rc = RemoteControlInfo.LoadFromXML(file);

            Assert.Equal("LG", rc.Name);
            Assert.Equal(3, rc.Code);
            Assert.Equal("LG.png", rc.PictureFilePath);
            Assert.Equal(new[] { "Power", "Volume+" }, rc.Keys.Select(k => k.Name));
            Assert.Equal(new byte[] { 7, 8 }, rc.Keys.Select(k => k.Code));
            RemoteControlKeySensitiveArea area = rc.Keys[0].Area;
            Assert.Equal(new[] { 0.25, 0.5, 0.25, 0.25 }, new[] { area.X, area.Y, area.Width, area.Height });

            // Changing a loaded key's area and saving writes it to the same file the definition
            // was loaded from.
            rc.Keys[1].Area.X = 0.75;
            Assert.True(rc.SaveToXML());

            Assert.Equal(0.75, RemoteControlInfo.LoadFromXML(file).Keys[1].Area.X);
        }

        [Fact]
        public void SaveToXML_ThatCannotWrite_SaysSo()
        {
            string file = WriteDefinition("LG", 1);
            RemoteControlInfo rc = RemoteControlInfo.LoadFromXML(file);
            File.Delete(file);
            // A folder with the file's name makes writing fail, and both save methods are expected
            // to return false instead of throwing.
            Directory.CreateDirectory(file);

            Assert.False(rc.SaveToXML());
            Assert.False(new RemoteControlsCollection { RemoteControls = new[] { rc } }.SaveToXML());
        }

        [Fact]
        public void RemoteControlInfo_OfAFileThatIsNoDefinition_IsNull()
        {
            string file = Path.Combine(mFolder, "Other.xml");
            File.WriteAllText(file, "<Settings><Port>COM3</Port></Settings>");

            // A well-formed XML file with a different root element is expected to load as null.
            Assert.Null(RemoteControlInfo.LoadFromXML(file));
        }

        [Fact]
        public void RemoteControlsCollection_LoadsEveryDefinitionOfTheDataFolder_AndSavesEachBack()
        {
            WriteDefinition("LG", 1);
            WriteDefinition("Sony", 2);

            RemoteControlsCollection all = RemoteControlsCollection.LoadFromXML();

            // Sorted, because the collection's order is not asserted.
            Assert.Equal(new[] { "LG", "Sony" }, all.RemoteControls.Select(rc => rc.Name).OrderBy(n => n));

            foreach (RemoteControlInfo rc in all.RemoteControls)
            {
                rc.Keys[1].Area.Width = 0.5;
            }
            Assert.True(all.SaveToXML());

            // A fresh load confirms that each file received its own change.
            Assert.All(RemoteControlsCollection.LoadFromXML().RemoteControls, rc => Assert.Equal(0.5, rc.Keys[1].Area.Width));
        }
    }
}
