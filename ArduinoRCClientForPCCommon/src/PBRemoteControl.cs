/*
 * Shows a remote-control picture as a stretched background and lays one SensitiveArea over it for
 * each key of a RemoteControlInfo. BuildRemoteControl loads the image and calls
 * ReZoomRemoteControl. That method sizes the control from the image size and zoom factor, centers
 * it in the parent, and creates or repositions the areas from each key's relative coordinates.
 * Mouse and paint events go to every area. Area events come back to change the cursor, repaint,
 * write edited geometry into the key as fractions, or re-raise clicks and hover changes by key
 * index. Ctrl+wheel changes the zoom and reruns the layout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ArduinoRCClientForPCCommon
{
    public class PBRemoteControl : PictureBox
    {

        /// <summary>
        /// These events carry only the key index of the area that reported them; the sending area
        /// is not passed on.
        /// </summary>
        public delegate void dOnSensitiveAreaMouseClick(int sensitiveAreaIndex);
        public event dOnSensitiveAreaMouseClick OnSensitiveAreaMouseClick;
        public delegate void dOnSensitiveAreaMouseDoubleClick(int sensitiveAreaIndex);
        public event dOnSensitiveAreaMouseDoubleClick OnSensitiveAreaMouseDoubleClick;
        public delegate void dOnSensitiveAreaMouseEnter(int sensitiveAreaIndex);
        public event dOnSensitiveAreaMouseEnter OnSensitiveAreaMouseEnter;
        public delegate void dOnSensitiveAreaMouseExit(int sensitiveAreaIndex);
        public event dOnSensitiveAreaMouseExit OnSensitiveAreaMouseExit;

        public PBRemoteControl()
        {

            SuspendLayout();

            DoubleBuffered = true;

            Name = "ucRemoteControl";
            // This size applies only until BuildRemoteControl resizes the control from the image.
            Size = new System.Drawing.Size(236, 221);

            Paint += new System.Windows.Forms.PaintEventHandler(PBRemoteControl_Paint);
            MouseDown += new MouseEventHandler(PBRemoteControl_MouseDown);
            MouseWheel += new MouseEventHandler(PBRemoteControl_MouseWheel);
            MouseMove += new System.Windows.Forms.MouseEventHandler(PBRemoteControl_MouseMove);
            MouseUp += new MouseEventHandler(PBRemoteControl_MouseUp);
            MouseClick += new System.Windows.Forms.MouseEventHandler(PBRemoteControl_MouseClick);
            MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(PBRemoteControl_MouseDoubleClick);

            ResumeLayout(false);

        }

        /// <summary>
        /// Invalidate marks the whole control dirty and Refresh repaints it immediately, so an
        /// area's change is visible before its handler returns.
        /// </summary>
        void mSensitiveAreas_OnRefreshNeeded(SensitiveArea sender)
        {
            Invalidate();
            Refresh();
        }

        void mSensitiveAreas_OnCursorChanged(SensitiveArea sender, Cursor cursor)
        {
            Cursor = cursor;
        }

        /// <summary>
        /// Converts pixel geometry into fractions of the current control size and stores them in
        /// the key attached during ReZoomRemoteControl, so the edit survives later zooms; e.g. x =
        /// 59 on a 236-wide control stores 0.25.
        /// </summary>
        void mSensitiveAreas_OnSensitiveAreaChangedInAbsoluteUnits(SensitiveArea sender, float x, float y, float width, float height)
        {
            RemoteControlKeySensitiveArea attachedObject = (RemoteControlKeySensitiveArea)sender.AttachedObject;
            attachedObject.X = x / Size.Width;
            attachedObject.Y = y / Size.Height;
            attachedObject.Width = width / Size.Width;
            attachedObject.Height = height / Size.Height;
        }

        /// <summary>
        /// Re-raised with the index only; with no subscribers nothing is called.
        /// </summary>
        void mSensitiveAreas_OnSensitiveAreaMouseClick(SensitiveArea sender, int sensitiveAreaIndex)
        {
            if (OnSensitiveAreaMouseClick != null) OnSensitiveAreaMouseClick(sensitiveAreaIndex);
        }

        void mSensitiveAreas_OnSensitiveAreaMouseDoubleClick(SensitiveArea sender, int sensitiveAreaIndex)
        {
            if (OnSensitiveAreaMouseDoubleClick != null) OnSensitiveAreaMouseDoubleClick(sensitiveAreaIndex);
        }

        void mSensitiveAreas_OnSensitiveAreaMouseEnter(SensitiveArea sender, int sensitiveAreaIndex)
        {
            if (OnSensitiveAreaMouseEnter != null) OnSensitiveAreaMouseEnter(sensitiveAreaIndex);
        }

        void mSensitiveAreas_OnSensitiveAreaMouseExit(SensitiveArea sender, int sensitiveAreaIndex)
        {
            if (OnSensitiveAreaMouseExit != null) OnSensitiveAreaMouseExit(sensitiveAreaIndex);
        }

        /// <summary>
        /// Every non-null area receives the press in control coordinates, in key order, so each
        /// area does its own hit test.
        /// </summary>
        void PBRemoteControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (mSensitiveAreas != null)
            {
                foreach (SensitiveArea area in mSensitiveAreas)
                {
                    if (area != null)
                    {
                        area.OnMouseDown(e.X, e.Y);
                    }
                }
            }
        }

        void PBRemoteControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (mSensitiveAreas != null)
            {
                foreach (SensitiveArea area in mSensitiveAreas)
                {
                    if (area != null)
                    {
                        area.OnMouseUp(e.X, e.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the other mouse handlers, this one also passes the control's current width and
        /// height to each area.
        /// </summary>
        void PBRemoteControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (mSensitiveAreas != null)
            {
                foreach (SensitiveArea area in mSensitiveAreas)
                {
                    if (area != null)
                    {
                        area.OnMouseMove(e.X, e.Y, this.Width, Height);
                    }
                }
            }
        }

        void PBRemoteControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (mSensitiveAreas != null)
            {
                foreach (SensitiveArea area in mSensitiveAreas)
                {
                    if (area != null)
                    {
                        area.OnMouseClick(e.X, e.Y);
                    }
                }
            }
        }

        void PBRemoteControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (mSensitiveAreas != null)
            {
                foreach (SensitiveArea area in mSensitiveAreas)
                {
                    if (area != null)
                    {
                        area.OnMouseDoubleClick(e.X, e.Y);
                    }
                }
            }
        }

        void PBRemoteControl_MouseWheel(object sender, MouseEventArgs e)
        {
            // Only Control held alone counts; Ctrl+Shift or no modifier leaves normal wheel
            // scrolling.
            if (ModifierKeys == Keys.Control)
            {

                ((HandledMouseEventArgs)e).Handled = true;
                // Marking the event handled keeps the wheel from also scrolling. One notch is a
                // Delta of 120, and integer division drops partial notches. Rolling up lowers the
                // count, which enlarges the control.
                mNumberOfWheelClicks -= e.Delta / 120;
                // Every ten notches double or halve the factor. A count of -10 gives 2^-1 = 0.5,
                // and because size is original / factor, the control becomes twice the image size.
                // One notch up gives 2^-0.1 ≈ 0.933, about 7% larger.
                mZoomFactor = Math.Pow(2, (double)mNumberOfWheelClicks / 10);
                ReZoomRemoteControl(mZoomFactor);

            }
        }

        private void PBRemoteControl_Paint(object sender, PaintEventArgs e)
        {
            if (mSensitiveAreas != null)
            {
                foreach (SensitiveArea area in mSensitiveAreas)
                {
                    if (area != null)
                    {
                        area.OnPaint(e.Graphics);
                    }
                }
            }
        }

        private RemoteControlInfo mRemoteControl = null;
        private SensitiveArea[] mSensitiveAreas = null;
        /// <summary>
        /// -1 means no key is selected; SetKeyIndex takes a byte, so it can never restore -1.
        /// </summary>
        private int mKeyIndex = -1;
        private int mNumberOfWheelClicks = 0;
        /// <summary>
        /// Not reset by BuildRemoteControl, so a newly loaded remote opens at the last zoom.
        /// </summary>
        private double mZoomFactor = 1;
        private Size mOriginalImageSize = new Size();
        private SensitiveArea.eSources mSource = SensitiveArea.eSources.Calibrate;

        public void BuildRemoteControl(RemoteControlInfo rc, SensitiveArea.eSources source)
        {

            mRemoteControl = rc;
            // Clearing the array makes ReZoomRemoteControl allocate one sized to the new key list,
            // with fresh areas using the new source. Old areas are no longer reached by this
            // control's handlers.
            mSensitiveAreas = null;

            mSource = source;

            // The picture path is relative to the program data folder. When the file is missing, a
            // warning names the expected path and NoRC.png from the program folder is loaded
            // instead.
            string rcFileName = System.IO.Path.Combine(CommonPathes.ProgramDataPath, rc.PictureFilePath);

            if (!System.IO.File.Exists(rcFileName))
            {
                MessageBox.Show("Remote Control image file does not exist.\r\nPlease, put it into the folder with file name below:\r\n" + rcFileName,"Warning!",MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                rcFileName = System.IO.Path.Combine(CommonPathes.ProgramFilesPath, "NoRC.png");
            }

            System.Drawing.Image image = System.Drawing.Image.FromFile(rcFileName);

            // The natural image size is the base for every zoom; Stretch makes the picture follow
            // each resize.
            mOriginalImageSize = image.Size;

            BackgroundImageLayout = ImageLayout.Stretch;

            BackgroundImage = image;

            ReZoomRemoteControl(mZoomFactor);

        }

        /// <summary>
        /// Reruns the layout so the previous key drops back to Passive or None and the new one
        /// becomes Active.
        /// </summary>
        public void SetKeyIndex(byte index)
        {
            mKeyIndex = index;
            ReZoomRemoteControl(mZoomFactor);
        }

        private void ReZoomRemoteControl(double zoomFactor)
        {
            SuspendLayout();

            // Size is set before centering and before placing areas, because both read it; e.g. a
            // 400×300 image at factor 0.5 gives 800×600.
            Size = new Size((int)(mOriginalImageSize.Width / zoomFactor), (int)(mOriginalImageSize.Height / zoomFactor));
            CenterRemoteControl();

            if (mSensitiveAreas == null)
            {
                // Allocated once per BuildRemoteControl; later zooms reuse the array and its
                // areas, so handlers are subscribed only once.
                mSensitiveAreas = new SensitiveArea[mRemoteControl.Keys.Length];
            }

            for (int i = 0; i < mSensitiveAreas.Length; i++)
            {

                RemoteControlKeySensitiveArea key = mRemoteControl.Keys[i].Area;

                if (mSensitiveAreas[i] == null)
                {
                    // Index, source and handlers are set only on creation; the steps after this
                    // block refresh geometry and draw state on every pass.
                    mSensitiveAreas[i] = new SensitiveArea();

                    mSensitiveAreas[i].SetSensitiveAreaIndex(i);

                    mSensitiveAreas[i].SetSource(mSource);

                    mSensitiveAreas[i].OnCursorChanged += new SensitiveArea.dOnCursorChanged(mSensitiveAreas_OnCursorChanged);

                    mSensitiveAreas[i].OnRefreshNeeded += new SensitiveArea.dOnRefreshNeeded(mSensitiveAreas_OnRefreshNeeded);

                    mSensitiveAreas[i].OnSensitiveAreaChangedInAbsoluteUnits += new SensitiveArea.dOnSensitiveAreaChangedInAbsoluteUnits(mSensitiveAreas_OnSensitiveAreaChangedInAbsoluteUnits);

                    mSensitiveAreas[i].OnSensitiveAreaMouseClick += new SensitiveArea.dOnSensitiveAreaMouseClick(mSensitiveAreas_OnSensitiveAreaMouseClick);

                    mSensitiveAreas[i].OnSensitiveAreaMouseDoubleClick += new SensitiveArea.dOnSensitiveAreaMouseDoubleClick(mSensitiveAreas_OnSensitiveAreaMouseDoubleClick);

                    mSensitiveAreas[i].OnSensitiveAreaMouseEnter += new SensitiveArea.dOnSensitiveAreaMouseEnter(mSensitiveAreas_OnSensitiveAreaMouseEnter);

                    mSensitiveAreas[i].OnSensitiveAreaMouseExit += new SensitiveArea.dOnSensitiveAreaMouseExit(mSensitiveAreas_OnSensitiveAreaMouseExit);

                };

                mSensitiveAreas[i].SuspendLayout();

                // Attaching the key lets geometry edits return through
                // OnSensitiveAreaChangedInAbsoluteUnits into that same key object.
                mSensitiveAreas[i].AttachedObject = key;

                // The key's relative coordinates are scaled by the control size just set, so areas
                // follow the zoom.
                mSensitiveAreas[i].SetSensitiveAreaInRelativeUnits(key.X, key.Y, key.Width, key.Height, Size.Width, Size.Height);

                if (key.IsInitialized())
                {

                    if (i == mKeyIndex)
                    {
                        mSensitiveAreas[i].SetDrawState(SensitiveArea.eDrawStates.Active);
                    }
                    else
                    {
                        mSensitiveAreas[i].SetDrawState(SensitiveArea.eDrawStates.Passive);
                    }

                }
                else
                {

                    // A selected key with no stored area gets a 30×30 pixel box at the top-left
                    // corner and is shown Active. Unselected uninitialized keys get the None
                    // state.
                    if (i == mKeyIndex)
                    {
                        mSensitiveAreas[i].SetSensitiveAreaInAbsoluteUnits(0, 0, 30, 30);
                        mSensitiveAreas[i].SetDrawState(SensitiveArea.eDrawStates.Active);
                    }
                    else
                    {
                        mSensitiveAreas[i].SetDrawState(SensitiveArea.eDrawStates.None);
                    }
                }

                mSensitiveAreas[i].ResumeLayout();

            }

            ResumeLayout();

            // Repaints at once so the new size and draw states show immediately.
            Invalidate();
            Refresh();

        }

        /// <summary>
        /// Centers only along axes where the control is smaller than the parent's client area; e.g.
        /// a 500-wide parent and a 236-wide control give X = 132. If only one axis centers, the
        /// other coordinate becomes 0, and if neither does, Location is left as it was. Parent must
        /// be set before this runs.
        /// </summary>
        public void CenterRemoteControl()
        {

            Point centerPoint = new Point(0, 0);

            bool doCentrate = false;

            if (Size.Width < Parent.ClientRectangle.Width)
            {
                centerPoint.X = (Parent.ClientRectangle.Width - Size.Width) / 2;
                doCentrate = true;
            }

            if (Size.Height < Parent.ClientRectangle.Height)
            {
                centerPoint.Y = (Parent.ClientRectangle.Height - Size.Height) / 2;
                doCentrate = true;
            }

            if (doCentrate)
            {
                Location = centerPoint;
            }

        }

    }

}
