/*
 * Drives a PBRemoteControl placed in a 300x200 panel on a shown form, using the 100x80 picture and
 * the two-key definition from ProgramDataFolder. A subclass calls the protected mouse handlers
 * directly, and the control's four key events are recorded as text for comparison. Areas are
 * stored as fractions of the picture, so pixel moves are checked by dividing by 100 horizontally
 * and 80 vertically.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ArduinoRCClientForPCCommon;
using Xunit;

namespace ArduinoLIRCPCTools.Tests
{
    /// <summary>
    /// A PBRemoteControl in a panel of a form, as the example joins it, on a 100x80 picture:
    /// key 0 (Power) covers 25..50 x 40..60, key 1 (Volume+) has no area yet.
    /// </summary>
    [Collection("ProgramDataPath")]
    public class PBRemoteControlTests : ProgramDataFolder
    {
        /// <summary>
        /// Fakes mouse input by calling the protected OnMouse* methods, with no real mouse or
        /// message loop.
        /// </summary>
        private class MousedRemoteControl : PBRemoteControl
        {
            private static MouseEventArgs At(int x, int y)
            {
                return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            }

            /// <summary>
            /// Raises both a click and a double click at the point, so one call should record two
            /// events.
            /// </summary>
            public new void Click(int x, int y)
            {
                OnMouseClick(At(x, y));
                OnMouseDoubleClick(At(x, y));
            }

            public new void Move(int x, int y)
            {
                OnMouseMove(At(x, y));
            }

            /// <summary>
            /// Down, move and up at the target point: one drag in a single step.
            /// </summary>
            public void Drag(int fromX, int fromY, int toX, int toY)
            {
                OnMouseDown(At(fromX, fromY));
                OnMouseMove(At(toX, toY));
                OnMouseUp(At(toX, toY));
            }
        }

        private readonly Form mForm = new Form();
        private readonly Panel mPanel = new Panel();
        private readonly MousedRemoteControl mControl = new MousedRemoteControl();
        private readonly List<string> mEvents = new List<string>();
        private RemoteControlInfo mRemote;

        /// <summary>
        /// Event handlers are attached before BuildRemoteControl, in the same order as the example.
        /// </summary>
        private void Show(SensitiveArea.eSources source)
        {
            WritePicture("LG");
            mRemote = RemoteControlInfo.LoadFromXML(WriteDefinition("LG", 1));
            mPanel.Size = new System.Drawing.Size(300, 200);
            mPanel.Controls.Add(mControl);
            mForm.Controls.Add(mPanel);
            mControl.OnSensitiveAreaMouseClick += i => mEvents.Add("Click " + i);
            mControl.OnSensitiveAreaMouseDoubleClick += i => mEvents.Add("DoubleClick " + i);
            mControl.OnSensitiveAreaMouseEnter += i => mEvents.Add("Enter " + i);
            mControl.OnSensitiveAreaMouseExit += i => mEvents.Add("Exit " + i);
            mControl.BuildRemoteControl(mRemote, source);
            mForm.Show();
        }

        private void AssertArea(double x, double y, double width, double height)
        {
            RemoteControlKeySensitiveArea area = mRemote.Keys[1].Area;
            Assert.Equal(x, area.X, 6);
            Assert.Equal(y, area.Y, 6);
            Assert.Equal(width, area.Width, 6);
            Assert.Equal(height, area.Height, 6);
        }

        /// <summary>
        /// The form is disposed before the base class restores the data path and deletes the
        /// temporary folder.
        /// </summary>
        public override void Dispose()
        {
            mForm.Dispose();
            base.Dispose();
        }

        [Fact]
        public void BuildRemoteControl_TakesThePicturesSize_AndCentresInItsParent()
        {
            Show(SensitiveArea.eSources.Client);

            Assert.Equal(new System.Drawing.Size(100, 80), mControl.Size);
            // The control is centred in its panel: (300 - 100) / 2 = 100 and (200 - 80) / 2 = 60.
            Assert.Equal(new System.Drawing.Point(100, 60), mControl.Location);
        }

        [Fact]
        public void BuildRemoteControl_AgainWithARemoteOfFewerKeys_TakesItsKeys()
        {
            Show(SensitiveArea.eSources.Client);
            RemoteControlInfo other = RemoteControlInfo.LoadFromXML(WriteDefinition("LG", 2));
            // The definition file is overwritten with code 2 and then cut to one key, so only
            // index 0 may be reported after the rebuild.
            other.Keys = new[] { other.Keys[0] };

            mControl.BuildRemoteControl(other, SensitiveArea.eSources.Client);
            mControl.Click(30, 50);

            Assert.Equal(new[] { "Click 0", "DoubleClick 0" }, mEvents);
        }

        [Fact]
        public void Client_RaisesTheKeysEventsInsideItsAreaOnly()
        {
            Show(SensitiveArea.eSources.Client);

            // Power covers 25..50 x 40..60: (30, 50) is inside and (10, 10) is outside. Moving
            // from (30, 50) to (45, 55) stays inside, so it adds neither Enter nor Exit.
            mControl.Click(30, 50);
            mControl.Click(10, 10);
            mControl.Move(30, 50);
            mControl.Move(45, 55);
            mControl.Move(10, 10);

            Assert.Equal(new[] { "Click 0", "DoubleClick 0", "Enter 0", "Exit 0" }, mEvents);
        }

        [Fact]
        public void Calibrate_MovesAndResizesTheSelectedKeysArea()
        {
            Show(SensitiveArea.eSources.Calibrate);
            mControl.SetKeyIndex(1);

            mControl.Move(15, 15);
            Assert.Equal(Cursors.SizeAll, mControl.Cursor);
            // Key 1's zero area is expected to act as a 30x30 pixel square at the origin. Dragging
            // it by (35, 25) gives 35/100 = 0.35, 25/80 = 0.3125, 30/100 = 0.3 and 30/80 = 0.375.
            mControl.Drag(15, 15, 50, 40);
            AssertArea(0.35, 0.3125, 0.3, 0.375);
            // Pulling the bottom-right corner (65, 55) by (5, 5) is expected to grow the area by 5
            // pixels on each side around its centre: 30..70 x 20..60, or 0.3, 0.25, 0.4, 0.5.
            mControl.Drag(65, 55, 70, 60);
            AssertArea(0.3, 0.25, 0.4, 0.5);
            mControl.Click(50, 40);

            // In calibration, moves, drags and clicks inside an area raise no key events.
            Assert.Empty(mEvents);
        }

        [Fact]
        public void Calibrate_StopsAMoveAndAResizeAtTheControlsEdges()
        {
            Show(SensitiveArea.eSources.Calibrate);
            mControl.SetKeyIndex(1);

            mControl.Drag(15, 15, 500, -50);
            // A move by (485, -65) stops at x = 100 - 30 = 70 and y = 0.
            AssertArea(0.7, 0, 0.3, 0.375);
            // Grabbing inside the area at (70..100, 0..30) and moving it by (-35, 25) puts it back
            // at 35..65 x 25..55, ready for the corner drag.
            mControl.Drag(85, 15, 50, 40);
            mControl.Drag(65, 55, 200, 200);
            // A corner drag far outside the control stops at the whole picture.
            AssertArea(0, 0, 1, 1);
        }
    }
}
