/*
 * Opens a window on the first remote control definition in the data folder, with its keys listed
 * on the left and its picture in a scrolling panel on the right. The first argument, if given,
 * picks the mode. In Client mode the picture's key events are printed to the console. In the other
 * mode, selecting a list row hands that key to the picture control, and the collection is saved
 * when the window closes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ArduinoRCClientForPCCommon;

namespace ArduinoRCClientExample
{
    /// <summary>
    /// The shortest host of the library: shows the first remote control of the data folder,
    /// prints its keys' events (Client) or lets their areas be moved and resized (Calibrate).
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Prints one line per event, for example "Click: Power (7)" for a key named Power with
        /// code 7.
        /// </summary>
        private static void Print(string eventName, RemoteControlKeyInfo key)
        {
            Console.WriteLine(eventName + ": " + key.Name + " (" + key.Code + ")");
        }

        [STAThread]
        static void Main(string[] args)
        {
            SensitiveArea.eSources source = SensitiveArea.eSources.Client;
            if (args.Length > 0)
            {
                // Enum.Parse matches the text against the member names or a number, so "Calibrate"
                // selects calibration. Any other text throws before a definition is read.
                source = (SensitiveArea.eSources)Enum.Parse(typeof(SensitiveArea.eSources), args[0]);
            }

            RemoteControlsCollection remotes = RemoteControlsCollection.LoadFromXML();
            // The null-conditional stops a collection without a list from throwing. That case, and
            // a list of only nulls, both end in the message below.
            RemoteControlInfo remote = remotes.RemoteControls?.FirstOrDefault(rc => rc != null);
            if (remote == null)
            {
                Console.WriteLine("No remote control definition (*.xml) found in " + CommonPathes.ProgramDataPath);
                return;
            }

            Form form = new Form();
            form.Text = remote.Name;
            form.ClientSize = new Size(700, 500);

            ListViewNF keys = new ListViewNF();
            keys.View = View.Details;
            keys.FullRowSelect = true;
            keys.MultiSelect = false;
            keys.Dock = DockStyle.Left;
            keys.Width = 200;
            keys.Columns.Add("Name", 130);
            keys.Columns.Add("Code", 60);
            foreach (RemoteControlKeyInfo key in remote.Keys)
            {
                keys.Items.Add(new ListViewItem(new[] { key.Name, key.Code.ToString() }));
            }

            Panel panel = new Panel();
            panel.Dock = DockStyle.Fill;
            panel.AutoScroll = true;

            PBRemoteControl control = new PBRemoteControl();
            panel.Controls.Add(control);
            // The fill-docked panel is added before the left-docked list, so the list keeps its
            // 200 pixels and the panel takes the rest.
            form.Controls.Add(panel);
            form.Controls.Add(keys);
            panel.Resize += (sender, e) => control.CenterRemoteControl();

            if (source == SensitiveArea.eSources.Client)
            {
                // Each event passes the index of the key whose area was hit, which is looked up in
                // the same remote's Keys.
                control.OnSensitiveAreaMouseClick += i => Print("Click", remote.Keys[i]);
                control.OnSensitiveAreaMouseDoubleClick += i => Print("DoubleClick", remote.Keys[i]);
                control.OnSensitiveAreaMouseEnter += i => Print("Enter", remote.Keys[i]);
                control.OnSensitiveAreaMouseExit += i => Print("Exit", remote.Keys[i]);
            }
            else
            {
                keys.SelectedIndexChanged += (sender, e) =>
                {
                    if (keys.SelectedIndices.Count > 0)
                    {
                        // The rows were added in the order of remote.Keys, so the row index is the
                        // key index.
                        control.SetKeyIndex((byte)keys.SelectedIndices[0]);
                    }
                };
                form.FormClosed += (sender, e) =>
                {
                    // Saves every definition in the collection, not only the shown one; a failure
                    // is only reported on the console.
                    if (!remotes.SaveToXML())
                    {
                        Console.WriteLine("The areas could not be saved to " + CommonPathes.ProgramDataPath);
                    }
                };
            }

            // Built last, once the mode's handlers are attached and the control sits in its panel.
            control.BuildRemoteControl(remote, source);

            Application.Run(form);
        }
    }
}
