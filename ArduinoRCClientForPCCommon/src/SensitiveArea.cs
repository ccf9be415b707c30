using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ArduinoRCClientForPCCommon
{
    /// <summary>
    /// This class represents a sensitive area.
    /// </summary>
    public class SensitiveArea
    {
        /// <summary>
        /// Delegate prototype for OnCursorChanged event.
        /// </summary>
        /// <param name="sender">Instance of SensitiveArea class.</param>
        /// <param name="cursor">A new cursor.</param>
        public delegate void dOnCursorChanged(SensitiveArea sender, Cursor cursor);

        /// <summary>
        /// Delegate prototype for OnRefreshNeeded event.
        /// </summary>
        /// <param name="sender">Instance of SensitiveArea class.</param>
        public delegate void dOnRefreshNeeded(SensitiveArea sender);

        /// <summary>
        /// Delegate prototype for OnSensitiveAreaChangedInAbsoluteUnits event.
        /// </summary>
        /// <param name="sender">Instance of SensitiveArea class.</param>
        /// <param name="x">X in units of pixels.</param>
        /// <param name="y">Y in units of pixels.</param>
        /// <param name="width">Width in units of pixels.</param>
        /// <param name="height">Height in units of pixels.</param>
        public delegate void dOnSensitiveAreaChangedInAbsoluteUnits(SensitiveArea sender, float x, float y, float width, float height);

        /// <summary>
        /// Delegate prototype for OnSensitiveAreaMouseClick event.
        /// </summary>
        /// <param name="sender">Instance of SensitiveArea class.</param>
        /// <param name="sensitiveAreaIndex">Index of the sensitive area.</param>
        public delegate void dOnSensitiveAreaMouseClick(SensitiveArea sender, int sensitiveAreaIndex);

        /// <summary>
        /// Delegate prototype for OnSensitiveAreaMouseDoubleClick event.
        /// </summary>
        /// <param name="sender">Instance of SensitiveArea class.</param>
        /// <param name="sensitiveAreaIndex">Index of the sensitive area.</param>
        public delegate void dOnSensitiveAreaMouseDoubleClick(SensitiveArea sender, int sensitiveAreaIndex);

        /// <summary>
        /// Delegate prototype for OnSensitiveAreaMouseEnter event.
        /// </summary>
        /// <param name="sender">Instance of SensitiveArea class.</param>
        /// <param name="sensitiveAreaIndex">Index of the sensitive area.</param>
        public delegate void dOnSensitiveAreaMouseEnter(SensitiveArea sender, int sensitiveAreaIndex);

        /// <summary>
        /// Delegate prototype for OnSensitiveAreaMouseExit event.
        /// </summary>
        /// <param name="sender">Instance of SensitiveArea class.</param>
        /// <param name="sensitiveAreaIndex">Index of the sensitive area.</param>
        public delegate void dOnSensitiveAreaMouseExit(SensitiveArea sender, int sensitiveAreaIndex);

        /// <summary>
        /// Enumeration for state of the sensitive area.
        /// </summary>
        public enum eStates : int
        {
            /// <summary>
            /// Normal state.
            /// </summary>
            Normal,
            /// <summary>
            /// User is resizing.
            /// </summary>
            Resizing,
            /// <summary>
            /// User is moving.
            /// </summary>
            Moving
        }

        /// <summary>
        /// Enumeration for draw state of the sensitive area.
        /// </summary>
        public enum eDrawStates : int
        {
            /// <summary>
            /// Drawing will be disabled.
            /// </summary>
            None,
            /// <summary>
            /// In active mode.
            /// </summary>
            Active,
            /// <summary>
            /// In passive mode.
            /// </summary>
            Passive
        }

        /// <summary>
        /// Enumeration for point types of the sensitive area.
        /// </summary>
        public enum ePointTypes : int
        {
            /// <summary>
            /// Outer covers both a corner hit (index 0 to 3) and no hit at all (index -1).
            /// </summary>
            Outer,
            /// <summary>
            /// Center means the point is within 5 pixels of the center point.
            /// </summary>
            Center
        }

        /// <summary>
        /// Enumeration for source of the sensitive area instance.
        /// </summary>
        public enum eSources : int
        {
            /// <summary>
            /// For client only.
            /// </summary>
            Client,
            /// <summary>
            /// For the special program only.
            /// </summary>
            Calibrate
        }

        /// <summary>
        /// Happens when we request to change the mouse cursor.
        /// </summary>
        public event dOnCursorChanged OnCursorChanged;
        /// <summary>
        /// Happens when we request to refresh the control.
        /// </summary>
        public event dOnRefreshNeeded OnRefreshNeeded;
        /// <summary>
        /// Happens when the sensitive area is changed in absolute units.
        /// </summary>
        public event dOnSensitiveAreaChangedInAbsoluteUnits OnSensitiveAreaChangedInAbsoluteUnits;
        /// <summary>
        /// Happens when it surrounded by the sensitive area when the mouse is clicked.
        /// </summary>
        public event dOnSensitiveAreaMouseClick OnSensitiveAreaMouseClick;
        /// <summary>
        /// Happens when it surrounded by the sensitive area when the mouse is double clicked.
        /// </summary>
        public event dOnSensitiveAreaMouseDoubleClick OnSensitiveAreaMouseDoubleClick;
        /// <summary>
        /// Happens when the mouse arrives into the sensitive area.
        /// </summary>
        public event dOnSensitiveAreaMouseEnter OnSensitiveAreaMouseEnter;
        /// <summary>
        /// Happens when the mouse leaves the sensitive area.
        /// </summary>
        public event dOnSensitiveAreaMouseExit OnSensitiveAreaMouseExit;

        /// <summary>
        /// Custom object to attach to this instance.
        /// </summary>
        public object AttachedObject { get; set; }

        /// <summary>
        /// Alpha 30 makes the corner handle fill mostly transparent, while the border uses alpha
        /// 200.
        /// </summary>
        private Color POINT_CIRCLE_COLOR = Color.FromArgb(30, Color.Blue);
        private Color POINT_CIRCLE_BORDER_COLOR = Color.FromArgb(200, Color.Orange);

        private const float POINT_CIRCLE_SIZE = 10;
        private const float POINT_CIRCLE_BORDER_WIDTH = 2;

        /// <summary>
        /// The rectangle is stored as its center and half sizes, spanning Center.X ± OffsetX and
        /// Center.Y ± OffsetY. For example, center (50, 40) with offsets (10, 5) covers x 40 to 60
        /// and y 35 to 45.
        /// </summary>
        private class RectangleData
        {
            public PointF Center;
            public float OffsetX;
            public float OffsetY;

            public RectangleData()
            {
            }
        }

        private RectangleData mRectangleData = new RectangleData();
        /// <summary>
        /// Snapshot taken by RememberLast when a drag starts.
        /// </summary>
        private RectangleData mLastRectangleData = new RectangleData();
        private eStates mState = eStates.Normal;
        /// <summary>
        /// The handle the current drag started on, set by OnMouseDown.
        /// </summary>
        private ePointTypes mPointType = ePointTypes.Center;
        /// <summary>
        /// Stays -1 until SetSensitiveAreaIndex is called. This is the value that the click, enter
        /// and exit events report.
        /// </summary>
        private int mSensitiveAreaIndex = -1;
        private eDrawStates mDrawState = eDrawStates.None;
        private eSources mSource = eSources.Client;
        /// <summary>
        /// While true, refresh, cursor and change events are withheld, but the geometry is still
        /// updated.
        /// </summary>
        private bool mSuspendLayout = false;
        /// <summary>
        /// Remembers which side of the edge the pointer was on, so enter and exit fire once per
        /// crossing rather than on every move.
        /// </summary>
        private bool mIsInsideSensitiveArea = false;

        /// <summary>
        /// Initialize a new instance of the SensitiveArea class.
        /// </summary>
        public SensitiveArea()
        {
        }

        /// <summary>
        /// Compares the perpendicular distance from the point to the infinite line through both
        /// ends with 5 pixels; the segment ends do not limit it. For example, ends (0, 0) and (10,
        /// 0) with point (50, 3) give 3, so the result is true. If both ends coincide, the division
        /// gives NaN or infinity and the result is false.
        /// </summary>
        private static bool IsPointOnTheLine(PointF point, PointF[] line)
        {
            double px = point.X;
            double py = point.Y;

            double x1 = line[0].X;
            double y1 = line[0].Y;

            double x2 = line[1].X;
            double y2 = line[1].Y;

            double tolerance = Math.Abs((x2 - x1) * (y1 - py) - (x1 - px) * (y2 - y1)) / Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));

            return tolerance < 5;
        }

        private static float DistanceBetweenPoints(PointF point1, PointF point2)
        {
            return (float)Math.Sqrt(Math.Pow((double)point2.X - (double)point1.X, 2) + Math.Pow((double)point2.Y - (double)point1.Y, 2));
        }

        /// <summary>
        /// True within a radius of 5 pixels.
        /// </summary>
        private static bool IsPointOnThePoint(PointF point, PointF pointOfSquare)
        {
            return DistanceBetweenPoints(point, pointOfSquare) < 5;
        }

        /// <summary>
        /// Corners come in the order top-left, top-right, bottom-right, bottom-left in screen
        /// coordinates, and this order defines the corner index.
        /// </summary>
        private static List<PointF> GetSquarePoints(PointF center, float offsetX, float offsetY)
        {
            List<PointF> points = new List<PointF>();
            points.Add(new PointF(center.X - offsetX, center.Y - offsetY));
            points.Add(new PointF(center.X + offsetX, center.Y - offsetY));
            points.Add(new PointF(center.X + offsetX, center.Y + offsetY));
            points.Add(new PointF(center.X - offsetX, center.Y + offsetY));
            return points;
        }

        private static List<PointF[]> GetSquareLines(PointF center, float offsetX, float offsetY)
        {
            List<PointF[]> lines = new List<PointF[]>();
            List<PointF> points = GetSquarePoints(center, offsetX, offsetY);
            for (int i = 0; i < points.Count; i++)
            {
                // The last edge joins the fourth corner back to the first, giving four closed
                // edges.
                lines.Add(new PointF[2] { points[i], i < (points.Count - 1) ? points[i + 1] : points[0] });
            }
            return lines;
        }

        /// <summary>
        /// A 10 pixel cross on the center point, drawn only for the active area.
        /// </summary>
        private static List<PointF[]> GetCenterLines(PointF center)
        {
            List<PointF[]> lines = new List<PointF[]>();
            lines.Add(new PointF[2] { new PointF(center.X - 5, center.Y), new PointF(center.X + 5, center.Y) });
            lines.Add(new PointF[2] { new PointF(center.X, center.Y - 5), new PointF(center.X, center.Y + 5) });
            return lines;
        }

        /// <summary>
        /// Sets index to the last corner within 5 pixels, or -1 if none is. The center test runs
        /// last, so on a box small enough for a corner and the center to both be near, Center wins
        /// while index may still be 0 or more.
        /// </summary>
        private void IsPointOnSignificantPoints(PointF point, out int index, out ePointTypes pointType)
        {
            index = -1;
            pointType = ePointTypes.Outer;

            List<PointF> points = GetSquarePoints(mRectangleData.Center, mRectangleData.OffsetX, mRectangleData.OffsetY);
            for (int i = 0; i < points.Count; i++)
            {
                if (IsPointOnThePoint(point, points[i]))
                {
                    index = i;
                    pointType = ePointTypes.Outer;
                }
            }

            if (IsPointOnThePoint(point, mRectangleData.Center))
            {
                pointType = ePointTypes.Center;
            }
        }

        private bool IsPointInRectangle(PointF point)
        {
            bool isInRectangle = false;
            // The comparisons are strict, so a point on the border counts as outside and a
            // zero-size area contains nothing.
            RectangleF r = new RectangleF(mRectangleData.Center.X - mRectangleData.OffsetX, mRectangleData.Center.Y - mRectangleData.OffsetY, 2 * mRectangleData.OffsetX, 2 * mRectangleData.OffsetY);
            isInRectangle = r.X < point.X && point.X < r.X + r.Width && r.Y < point.Y && point.Y < r.Y + r.Height;
            return isInRectangle;
        }

        private void RememberLast()
        {
            mLastRectangleData.Center = mRectangleData.Center;
            mLastRectangleData.OffsetX = mRectangleData.OffsetX;
            mLastRectangleData.OffsetY = mRectangleData.OffsetY;
        }

        /// <summary>
        /// Set new location of center of this instance.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void SetLocationOfCenter(float x, float y)
        {
            // When events are active, this reports the new center with the old offsets.
            // SetSensitiveAreaInAbsoluteUnits sets the center before the size, so its first change
            // event carries the previous size and its second carries the final rectangle.
            mRectangleData.Center = new PointF(x, y);
            if (OnRefreshNeeded != null && !mSuspendLayout)
            {
                OnRefreshNeeded(this);
            }
            if (OnSensitiveAreaChangedInAbsoluteUnits != null && !mSuspendLayout)
            {
                OnSensitiveAreaChangedInAbsoluteUnits(this, x - mRectangleData.OffsetX, y - mRectangleData.OffsetY, mRectangleData.OffsetX * 2, mRectangleData.OffsetY * 2);
            }
        }

        private void SetSizeByOffset(float offsetX, float offsetY)
        {
            mRectangleData.OffsetX = offsetX;
            mRectangleData.OffsetY = offsetY;
            if (OnRefreshNeeded != null && !mSuspendLayout)
            {
                OnRefreshNeeded(this);
            }
            if (OnSensitiveAreaChangedInAbsoluteUnits != null && !mSuspendLayout)
            {
                OnSensitiveAreaChangedInAbsoluteUnits(this, mRectangleData.Center.X - offsetX, mRectangleData.Center.Y - offsetY, offsetX * 2, offsetY * 2);
            }
        }

        /// <summary>
        /// Set the sensitive area properties.
        /// </summary>
        /// <param name="x">X in units of pixels.</param>
        /// <param name="y">Y in units of pixels.</param>
        /// <param name="width">Width in units of pixels.</param>
        /// <param name="height">Height in units of pixels.</param>
        public void SetSensitiveAreaInAbsoluteUnits(float x, float y, float width, float height)
        {
            // For example, x 10, y 20, width 30, height 40 give center (25, 40) with offsets (15,
            // 20).
            SetLocationOfCenter(x + width / 2, y + height / 2);
            SetSizeByOffset(width / 2, height / 2);
        }

        /// <summary>
        /// Set the sensitive area properties.
        /// </summary>
        /// <param name="x">X is in a proportional unit of a value in the range [0, 1].</param>
        /// <param name="y">Y is in a proportional unit of a value in the range [0, 1].</param>
        /// <param name="width">Width is in a proportional unit of a value in the range [0, 1].</param>
        /// <param name="height">Height is in a proportional unit of a value in the range [0, 1].</param>
        /// <param name="imageWidth">Real width of the image.</param>
        /// <param name="imageHeight">Real height of the image.</param>
        public void SetSensitiveAreaInRelativeUnits(double x, double y, double width, double height, double imageWidth, double imageHeight)
        {
            // For example, x 0.25 on an image 200 pixels wide gives 50 pixels.
            SetSensitiveAreaInAbsoluteUnits((float)(x * imageWidth), (float)(y * imageHeight), (float)(width * imageWidth), (float)(height * imageHeight));
        }

        /// <summary>
        /// Set the draw state of the sensitive area.
        /// </summary>
        /// <param name="drawStates">Active, Passive or None.</param>
        public void SetDrawState(eDrawStates drawStates)
        {
            mDrawState = drawStates;
            if (OnRefreshNeeded != null && !mSuspendLayout)
            {
                OnRefreshNeeded(this);
            }
        }

        /// <summary>
        /// Set the source of the sensitive area instance.
        /// </summary>
        /// <param name="source">Client or calibration.</param>
        public void SetSource(eSources source)
        {
            mSource = source;
            if (OnRefreshNeeded != null && !mSuspendLayout)
            {
                OnRefreshNeeded(this);
            }
        }

        /// <summary>
        /// Set the index of the sensitive area.
        /// </summary>
        /// <param name="sensitiveAreaIndex">The index of the sensitive area.</param>
        public void SetSensitiveAreaIndex(int sensitiveAreaIndex)
        {
            mSensitiveAreaIndex = sensitiveAreaIndex;
        }

        /// <summary>
        /// Suspend the operation of this instance.
        /// </summary>
        public void SuspendLayout()
        {
            mSuspendLayout = true;
        }

        /// <summary>
        /// Resume the operation of this instance.
        /// </summary>
        public void ResumeLayout()
        {
            mSuspendLayout = false;
        }

        /// <summary>
        /// Client areas are never drawn, and None draws nothing. Passive shows only the outline,
        /// while Active adds the center cross and the corner handles.
        /// </summary>
        private void Draw(Graphics g, Color color, int width)
        {
            if (mSource == eSources.Client)
            {
                return;
            }
            if (mDrawState == eDrawStates.None)
            {
                return;
            }

            g.SmoothingMode = SmoothingMode.AntiAlias;

            List<PointF[]> centerLines = GetCenterLines(mRectangleData.Center);
            List<PointF[]> squareLines = GetSquareLines(mRectangleData.Center, mRectangleData.OffsetX, mRectangleData.OffsetY);
            List<PointF> points = GetSquarePoints(mRectangleData.Center, mRectangleData.OffsetX, mRectangleData.OffsetY);
            if (mDrawState == eDrawStates.Active)
            {
                for (int i = 0; i < centerLines.Count; i++)
                {
                    g.DrawLine(new Pen(color, width), centerLines[i][0], centerLines[i][1]);
                }
            }
            for (int i = 0; i < squareLines.Count; i++)
            {
                g.DrawLine(new Pen(color, width), squareLines[i][0], squareLines[i][1]);
            }
            if (mDrawState == eDrawStates.Active)
            {
                for (int i = 0; i < points.Count; i++)
                {
                    // Shifting by half the size up and left centers the handle circle on the
                    // corner.
                    g.FillEllipse(new SolidBrush(POINT_CIRCLE_COLOR), new RectangleF(points[i].X - POINT_CIRCLE_SIZE / 2, points[i].Y - POINT_CIRCLE_SIZE / 2, POINT_CIRCLE_SIZE, POINT_CIRCLE_SIZE));
                    g.DrawEllipse(new Pen(POINT_CIRCLE_BORDER_COLOR, POINT_CIRCLE_BORDER_WIDTH), new RectangleF(points[i].X - POINT_CIRCLE_SIZE / 2, points[i].Y - POINT_CIRCLE_SIZE / 2, POINT_CIRCLE_SIZE, POINT_CIRCLE_SIZE));
                }
            }
        }

        /// <summary>
        /// Must be called when OnPaint() method of the respective form is called.
        /// </summary>
        /// <param name="g">Graphics for the form.</param>
        public void OnPaint(Graphics g)
        {
            Draw(g, Color.Orange, 2);
        }

        /// <summary>
        /// Must be called when OnMouseMove() method of the respective form is called.
        /// </summary>
        /// <param name="x">Cursor X position.</param>
        /// <param name="y">Cursor Y position.</param>
        /// <param name="width">Client size width of the form.</param>
        /// <param name="height">Client size height of the form.</param>
        public void OnMouseMove(float x, float y, float width, float height)
        {
            if (mSource == eSources.Client)
            {
                // Client areas only report enter and exit; they cannot be dragged.
                if (IsPointInRectangle(new PointF(x, y)))
                {
                    if (!mIsInsideSensitiveArea)
                    {
                        OnSensitiveAreaMouseEnter?.Invoke(this, mSensitiveAreaIndex);
                        mIsInsideSensitiveArea = true;
                    }
                }
                else
                {
                    if (mIsInsideSensitiveArea)
                    {
                        OnSensitiveAreaMouseExit?.Invoke(this, mSensitiveAreaIndex);
                        mIsInsideSensitiveArea = false;
                    }
                }
            }
            else if (mSource == eSources.Calibrate)
            {
                // In calibration only the Active area reacts, so only the key being edited can be
                // moved or resized.
                if (mDrawState == eDrawStates.Active)
                {
                    switch (mState)
                    {
                        case eStates.Normal:
                            OnNormal(x, y);
                            break;
                        case eStates.Resizing:
                            OnResize(x, y, width, height);
                            // OnResize and OnMove request no refresh themselves, so the repaint is
                            // requested here.
                            if (OnRefreshNeeded != null && !mSuspendLayout)
                            {
                                OnRefreshNeeded(this);
                            }
                            break;
                        case eStates.Moving:
                            OnMove(x, y, width, height);
                            if (OnRefreshNeeded != null && !mSuspendLayout)
                            {
                                OnRefreshNeeded(this);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Only updates the cursor: SizeAll over the center, Hand over a corner, Default elsewhere.
        /// </summary>
        private void OnNormal(float x, float y)
        {
            IsPointOnSignificantPoints(new PointF(x, y), out int index, out ePointTypes pointType);
            switch (pointType)
            {
                case ePointTypes.Center:
                    if (OnCursorChanged != null && !mSuspendLayout)
                    {
                        OnCursorChanged(this, Cursors.SizeAll);
                    }
                    break;
                case ePointTypes.Outer:
                    if (index >= 0)
                    {
                        if (OnCursorChanged != null && !mSuspendLayout)
                        {
                            OnCursorChanged(this, Cursors.Hand);
                        }
                    }
                    else
                    {
                        if (OnCursorChanged != null && !mSuspendLayout)
                        {
                            OnCursorChanged(this, Cursors.Default);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Resizing is symmetric about the fixed center, with each half size set to the cursor's
        /// distance from the center. For example, center (100, 100) and cursor (130, 80) give
        /// offsets 30 and 20, a 60 by 40 box.
        /// </summary>
        private void OnResize(float x, float y, float width, float height)
        {
            switch (mPointType)
            {
                case ePointTypes.Outer:
                    mRectangleData.OffsetX = Math.Abs(mRectangleData.Center.X - x);
                    mRectangleData.OffsetY = Math.Abs(mRectangleData.Center.Y - y);
                    // These checks shrink each offset so the box stays within 0 to width and 0 to
                    // height. For example, center x 40, width 200 and cursor x 150 give 110, which
                    // the left edge cuts to 40, an 80 pixel wide box.
                    if (mRectangleData.Center.X + mRectangleData.OffsetX > width)
                    {
                        mRectangleData.OffsetX = width - mRectangleData.Center.X;
                    }
                    if (mRectangleData.Center.X - mRectangleData.OffsetX < 0)
                    {
                        mRectangleData.OffsetX = mRectangleData.Center.X;
                    }
                    if (mRectangleData.Center.Y + mRectangleData.OffsetY > height)
                    {
                        mRectangleData.OffsetY = height - mRectangleData.Center.Y;
                    }
                    if (mRectangleData.Center.Y - mRectangleData.OffsetY < 0)
                    {
                        mRectangleData.OffsetY = mRectangleData.Center.Y;
                    }
                    break;
            }
            if (OnSensitiveAreaChangedInAbsoluteUnits != null && !mSuspendLayout)
            {
                OnSensitiveAreaChangedInAbsoluteUnits(this, mRectangleData.Center.X - mRectangleData.OffsetX, mRectangleData.Center.Y - mRectangleData.OffsetY, mRectangleData.OffsetX * 2, mRectangleData.OffsetY * 2);
            }
        }

        /// <summary>
        /// Moves the center to the cursor, clamped so the box stays within 0 to width and 0 to
        /// height. For example, width 200, OffsetX 20 and cursor x 195 give center x 180. If the
        /// box is wider than the bounds, the left-edge clamp runs last and wins.
        /// </summary>
        private void OnMove(float x, float y, float width, float height)
        {
            if (x + mRectangleData.OffsetX > width)
            {
                x = width - mRectangleData.OffsetX;
            }
            if (x - mRectangleData.OffsetX < 0)
            {
                x = mRectangleData.OffsetX;
            }
            if (y + mRectangleData.OffsetY > height)
            {
                y = height - mRectangleData.OffsetY;
            }
            if (y - mRectangleData.OffsetY < 0)
            {
                y = mRectangleData.OffsetY;
            }
            mRectangleData.Center = new PointF(x, y);
            if (OnSensitiveAreaChangedInAbsoluteUnits != null && !mSuspendLayout)
            {
                OnSensitiveAreaChangedInAbsoluteUnits(this, mRectangleData.Center.X - mRectangleData.OffsetX, mRectangleData.Center.Y - mRectangleData.OffsetY, mRectangleData.OffsetX * 2, mRectangleData.OffsetY * 2);
            }

        }


        /// <summary>
        /// Must be called when OnMouseDown() method of the respective form is called.
        /// </summary>
        /// <param name="x">Left</param>
        /// <param name="y">Top</param>
        public void OnMouseDown(float x, float y)
        {
            // Dragging exists only in calibration, and only for the Active area.
            if (mSource != eSources.Calibrate)
            {
                return;
            }

            if (mDrawState != eDrawStates.Active)
            {
                return;
            }

            // A press near the center starts a move and a press near a corner starts a resize;
            // anywhere else the state stays Normal.
            IsPointOnSignificantPoints(new PointF(x, y), out int index, out ePointTypes pointType);
            switch (pointType)
            {
                case ePointTypes.Center:
                    {
                        RememberLast();
                        mState = eStates.Moving;
                        mPointType = ePointTypes.Center;
                    }
                    break;
                case ePointTypes.Outer:
                    {
                        if (index >= 0)
                        {
                            RememberLast();
                            mState = eStates.Resizing;
                            mPointType = ePointTypes.Outer;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Must be called when OnMouseUp() method of the respective form is called.
        /// </summary>
        /// <param name="x">Left</param>
        /// <param name="y">Top</param>
        public void OnMouseUp(float x, float y)
        {
            if (mSource != eSources.Calibrate)
            {
                return;
            }

            if (mDrawState != eDrawStates.Active)
            {
                return;
            }

            // Any release ends a move or resize, wherever the pointer is.
            mState = eStates.Normal;
        }

        /// <summary>
        /// Must be called when OnMouseClick() method of the respective form is called.
        /// </summary>
        /// <param name="x">Left</param>
        /// <param name="y">Top</param>
        public void OnMouseClick(float x, float y)
        {
            // Clicks are reported only in client mode, and only for a point strictly inside the
            // box.
            if (mSource != eSources.Client)
            {
                return;
            }
            if (IsPointInRectangle(new PointF(x, y)))
            {
                if (OnSensitiveAreaMouseClick != null)
                {
                    OnSensitiveAreaMouseClick(this, mSensitiveAreaIndex);
                }
            }
        }

        /// <summary>
        /// Must be called when OnMouseDoubleClick() method of the respective form is called.
        /// </summary>
        /// <param name="x">Left</param>
        /// <param name="y">Top</param>
        public void OnMouseDoubleClick(float x, float y)
        {
            if (mSource != eSources.Client)
            {
                return;
            }
            if (IsPointInRectangle(new PointF(x, y)))
            {
                if (OnSensitiveAreaMouseDoubleClick != null)
                {
                    OnSensitiveAreaMouseDoubleClick(this, mSensitiveAreaIndex);
                }
            }
        }
    }
}
