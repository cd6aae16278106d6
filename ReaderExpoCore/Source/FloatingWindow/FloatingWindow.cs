/*
 * A Windows Forms user control that draws its own frame into an off-screen buffer: a layered
 * border, a coloured header with a caption and sub-caption, and a separator band. Its Paint
 * handler only copies that buffer to the screen. Every change to caption, fonts, size or
 * visibility therefore calls CreateBackBuffer before invalidating, and the constructor builds the
 * first buffer so Paint always has one to copy. Mouse moves on the header move the window by
 * cursor deltas. Moves on the edges of the Main panel resize it, with height tied to width through
 * a fixed content aspect ratio and a minimum width. OnActivation and OnDeactivation record,
 * restore and disable the Enabled state of the content area's child controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace ReaderExpoCore.Source.FloatingWindow {
	/// <summary>
	/// The layout is a Main panel with 5-pixel padding that fills the control. Inside it sit
	/// HeaderArea (docked top, 30 high), Seperator (docked top, 5 high), and ContentArea and
	/// DummyContentArea (both fill), of which only one is visible at a time.
	/// </summary>
	[System.ComponentModel.Designer(typeof(ReaderExpoCore.Source.FloatingWindow.ContentAreaDesigner))]
	public class FloatingWindow : UserControl {


		//-------------------
		// Private Constants
		//-------------------
		private const int WS_CLIPCHILDREN = 0x2000000;


		//------------------
		// Private Variables
		//------------------
		private System.Collections.Generic.Dictionary<Control, Boolean> prControlIsEnabled;
		/// <summary>
		/// Replaced on every CreateBackBuffer call and sized to DisplayRectangle;
		/// FloatingWindow_Paint renders whatever this holds.
		/// </summary>
		private System.Drawing.BufferedGraphicsContext prBufferedGraphicsMgr;
		private System.Drawing.BufferedGraphics prBufferedGraphics;
		/// <summary>
		/// These initial values are overwritten by InitialiseColours in the constructor.
		/// </summary>
		private Color prMajorBorderColour = Color.Black;
		private Color prMinorBorderColour = Color.White;
		private Color prBackgroundColour = Color.Gray;
		private Color prCaptionColour = Color.LightGray;
		private int prUniqueID;
		/// <summary>
		/// The Resizable bit is read only once, by ProcessCapabilities in the constructor, so later
		/// changes through Capabilities do not switch resizing on or off.
		/// </summary>
		private Capability prCapabilities;
		private System.String prCaption;
		private System.String prSubCaption;
		private System.Drawing.Font prCaptionFont;
		private System.Drawing.Font prSubCaptionFont;
		/// <summary>
		/// Screen coordinates of the cursor at the previous header-drag step, so each step moves
		/// the window by the delta since then.
		/// </summary>
		private System.Drawing.Point prLastMouseLocation;
		/// <summary>
		/// Set while the cursor is within 5 pixels of a resizable edge of Main, as decided by
		/// EnableResizeCursor; a mouse-down only starts a resize when this is true.
		/// </summary>
		private Boolean prResizeAvailable = false;
		private Boolean prResizeActive = false;
		private Boolean prResizeEnabled = false;
		private Boolean prHeaderDragActive = false;
		/// <summary>
		/// Control size minus ContentArea size, measured once at the end of the constructor. With
		/// the sizes set in InitializeComponent this is 297-287=10 wide and 185-140=45 high. Both
		/// are still 0 during the constructor's own CreateBackBuffer call.
		/// </summary>
		private System.Int32 prBorderWidth = 0;
		private System.Int32 prBorderHeight = 0;
		/// <summary>
		/// N has no case in ContinueResizeDrag, so a drag with this value leaves the size
		/// unchanged.
		/// </summary>
		private Direction prCurrentResizeDir = Direction.N;
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.Panel ContentArea;
		protected System.Windows.Forms.Panel HeaderArea;
		protected System.Windows.Forms.Panel Seperator;
		protected System.Windows.Forms.Panel Main;
		/// <summary>
		/// Plain panel shown in place of ContentArea while a resize drag is active, so the
		/// content's children are hidden during the drag.
		/// </summary>
		protected System.Windows.Forms.Panel DummyContentArea;


		/// <summary>
		/// The order matters here: the colours must be set before the panels are styled, and the
		/// panels must exist before handlers are attached to them. The buffer is built before the
		/// border sizes are measured, so that first build uses zero borders.
		/// </summary>
		public FloatingWindow(int aPanelID, System.String aCaption, Capability aCapabilities) {
			this.prUniqueID = aPanelID;
			this.prCaption = aCaption;
			this.prCapabilities = aCapabilities;

			this.prCaptionFont = new Font("Verdana", 15.75F, FontStyle.Regular, GraphicsUnit.Point);
			this.prSubCaptionFont = new Font("Verdana", 12.75F, FontStyle.Regular, GraphicsUnit.Point);

			this.InitialiseColours();
			this.InitializeComponent();
			this.AttachEventHandlers();
			this.ProcessCapabilities();

			this.DummyContentArea.BackColor = this.prBackgroundColour;
			this.DummyContentArea.Visible = false;

			this.Visible = false;
			this.CreateBackBuffer();
			this.prBorderWidth = this.Width - this.ContentArea.Width;
			this.prBorderHeight = this.Height - this.ContentArea.Height;
		}


		public FloatingWindow() : this(0, "VS Designer", Capability.None) {
			// This constructor is only used by Visual Studio.
			// It can not be removed otherwise Visual Studio can not load the Floating Window at design time.
			this.prCaptionFont = new Font("Verdana", 15.75F, FontStyle.Regular, GraphicsUnit.Point);
			this.prSubCaptionFont = new Font("Verdana", 12.75F, FontStyle.Regular, GraphicsUnit.Point);
		}


		public int UniqueID {
			get { return this.prUniqueID; }
		}


		public System.String Caption {
			set {
				this.prCaption = value;
				this.CreateBackBuffer();
				this.Invalidate();
			}

			get { return this.prCaption; }
		}


		/// <summary>
		/// Like the other text setters, this rebuilds the buffer before invalidating, because Paint
		/// only copies the buffer and would otherwise show the old text.
		/// </summary>
		public System.Drawing.Font CaptionFont {
			set {
				this.prCaptionFont = value;
				this.CreateBackBuffer();
				this.Invalidate();
			}

			get { return this.prCaptionFont; }
		}


		public System.String SubCaption {
			set {
				this.prSubCaption = value;
				this.CreateBackBuffer();
				this.Invalidate();
			}

			get { return this.prSubCaption; }
		}

		public System.Drawing.Font SubCaptionFont {
			set {
				this.prSubCaptionFont = value;
				this.CreateBackBuffer();
				this.Invalidate();
			}

			get { return this.prSubCaptionFont; }
		}


		/// <summary>
		/// Content serialization makes the designer write out the controls placed inside this
		/// panel, rather than the panel reference itself.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public Control ContentContainer {
			get { return this.ContentArea; }
		}


		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public Control HeaderContainer {
			get { return this.HeaderArea; }
		}


		public Capability Capabilities {
			set { this.prCapabilities = value; }
			get { return this.prCapabilities; }
		}


		/// <summary>
		/// With the default borders, the smallest window this allows is 240 wide and
		/// CalculateHeightFromWidth(240) = round(230/1.416)+45 = 162+45 = 207 high.
		/// </summary>
		public int MinWidth {
			get { return 240; }
		}


		/// <summary>
		/// Width divided by height of the content area, not of the whole window.
		/// </summary>
		public float ContentAspectRatio {
			get { return 1.416F; }
		}

		public System.Boolean Disabled {
			get { return ((this.prCapabilities & Capability.Disabled) != 0 ? true : false); }
		}


		/// <summary>
		/// The first call takes a snapshot of the Enabled flags of ContentArea's direct children.
		/// Later calls restore every control from that snapshot, so Enabled changes made while
		/// active are undone, and controls added after the first call are never tracked. The call
		/// also clears any resize state and repaints.
		/// </summary>
		public virtual void OnActivation() {
			if (this.prControlIsEnabled == null) {
				this.prControlIsEnabled = new System.Collections.Generic.Dictionary<Control, Boolean>();
				foreach (Control c in this.ContentArea.Controls) {
					this.prControlIsEnabled.Add(c, c.Enabled);
				}
			}
			else {
				foreach (System.Windows.Forms.Control c in this.prControlIsEnabled.Keys) {
					c.Enabled = this.prControlIsEnabled[c];
				}
			}

			this.prResizeAvailable = false;
			this.prCurrentResizeDir = Direction.N;
			this.prResizeActive = false;

			this.CreateBackBuffer();
			this.Invalidate();
		}


		/// <summary>
		/// Only the controls recorded by the first OnActivation are disabled; before any activation
		/// this does nothing.
		/// </summary>
		public virtual void OnDeactivation() {
			if (this.prControlIsEnabled != null) {
				foreach (Control c in this.prControlIsEnabled.Keys) {
					c.Enabled = false;
				}
			}
		}


		/// <summary>
		/// Going through the SubCaption setter makes this also rebuild the buffer and invalidate.
		/// </summary>
		public virtual void ClearContent() {
			this.SubCaption = "";
		}


		public void CreateBackBuffer() {
			Boolean resetWidth = false;
			Boolean resetHeight = false;

			// IF ELSE IN-LINE: prevent window being resized smaller than minimum constraints which would result in an endless
			// loop of CreateBackBuffer calls.
			int heightFromNewWidth = this.CalculateHeightFromWidth(this.MinWidth);
			// Setting Width raises Resize, which calls this method again; by then Width is at
			// least MinWidth, so the nested call goes straight to drawing. For example, a width of
			// 200 becomes 240 and the height becomes 207 with the default borders.
			if (this.Width < this.MinWidth) {
				this.Width = this.MinWidth;
				this.Height = heightFromNewWidth;
				resetWidth = true;
				resetHeight = true;
			}

			// Shares its lock with FloatingWindow_Paint, so the buffer is never replaced while it
			// is being rendered.
			lock (this) {
				// The buffer replaced and the Graphics it was made for are released.
				if (this.prBufferedGraphics != null) {
					this.prBufferedGraphics.Dispose();
				}
				this.prBufferedGraphicsMgr = BufferedGraphicsManager.Current;
				using (Graphics lGraphics = this.CreateGraphics()) {
					this.prBufferedGraphics = this.prBufferedGraphicsMgr.Allocate(lGraphics, this.DisplayRectangle);
				}
				this.prBufferedGraphics.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
				this.DrawWindow(this.prBufferedGraphics.Graphics, resetWidth, resetHeight);
			}
		}


		/// <summary>
		/// Rounds to the nearest pixel. For example, a width of 297 gives content 287, then
		/// 287/1.416 = 202.68, rounded to 203, plus 45 makes 248.
		/// </summary>
		public int CalculateHeightFromWidth(int aWidth) {
			int contentWidth = aWidth - this.prBorderWidth;

			int contentHeight = (int)System.Math.Round(contentWidth * (1F/this.ContentAspectRatio));
			return contentHeight + this.prBorderHeight;
		}


		/// <summary>
		/// This is the inverse of CalculateHeightFromWidth. For example, a height of 248 gives
		/// content 203, then 203×1.416 = 287.45, rounded to 287, plus 10 makes 297, which matches
		/// the earlier example.
		/// </summary>
		public int CalculateWidthFromHeight(int aHeight) {
			int contentHeight = aHeight - this.prBorderHeight;

			int contentWidth = (int)System.Math.Round(contentHeight * this.ContentAspectRatio);
			return contentWidth + this.prBorderWidth;
		}


		public virtual void OnContainerResize(Panel aContainer) {
			// Nothing to do here.
			// Subclasses can Override this method to perform actions/logic when
			// Floating Window is resized.
		}

		//---------------------
		// Event Notifications
		//---------------------
		private void FloatingWindow_Paint(object aSender, PaintEventArgs aPaintEventArgs) {
			// The buffer holds the frame only; the transparent child panels paint over it
			// afterwards.
			lock (this) {
				this.prBufferedGraphics.Render(aPaintEventArgs.Graphics);
			}
		}


		private void FloatingWindow_Resize(object sender, EventArgs e) {
			this.CreateBackBuffer();
			// Passing true also invalidates the child panels, so they redraw over the rebuilt
			// frame.
			this.Invalidate(true);
		}

		
		protected override void OnVisibleChanged(EventArgs aEventArgs) {
			base.OnVisibleChanged(aEventArgs);

			// The buffer is rebuilt only when the control becomes visible; hiding it needs no
			// redraw.
			if (this.Visible) {
				this.CreateBackBuffer();
				this.Invalidate(true);
			}
		}


		//----------------
		// Initialisation 
		//----------------:
		private void ProcessCapabilities() {
			// Masking isolates the Resizable bit, so any other flags combined with it do not
			// affect the result.
			switch ((this.prCapabilities & Capability.Resizable)) {
				case Capability.Resizable:
					this.prResizeEnabled = true;
					break;
				default:
					this.prResizeEnabled = false;
					break;
			}
		}


		/// <summary>
		/// The header handles moving and Main handles resizing. Main only receives mouse events
		/// where no child panel covers it, which is mainly its 5-pixel padded frame.
		/// </summary>
		private void AttachEventHandlers() {
			this.HeaderArea.MouseDown += new MouseEventHandler(this.HeaderArea_MouseDown);
			this.HeaderArea.MouseMove += new MouseEventHandler(this.HeaderArea_MouseMove);
			this.HeaderArea.MouseUp += new MouseEventHandler(this.HeaderArea_MouseUp);

			this.Main.MouseDown += new MouseEventHandler(this.Main_MouseDown);
			this.Main.MouseUp += new MouseEventHandler(this.Main_MouseUp);
			this.Main.MouseMove += new MouseEventHandler(this.Main_MouseMove);
			this.Main.MouseLeave += new EventHandler(this.Main_MouseLeave);
		}


		private void Main_MouseDown(Object aSender, MouseEventArgs aEventArgs) {
			// prResizeAvailable comes from the latest MouseMove, so a press only starts a resize
			// when the cursor was last seen on an edge strip.
			if (this.prResizeEnabled && this.prResizeAvailable && !this.prResizeActive) {
				this.StartResizeDrag();
			}
		}


		private void Main_MouseUp(Object aSender, MouseEventArgs aEventArgs) {
			if (this.prResizeEnabled && this.prResizeActive) {
				this.EndResizeDrag();
			}
		}


		private void Main_MouseMove(Object aSender, MouseEventArgs aEventArgs) {
			// While a drag is active, moves go to the resize step; otherwise each move re-tests
			// the position so the cursor shape and the edge direction follow the pointer.
			if (this.prResizeEnabled && this.prResizeActive) {
				this.ContinueResizeDrag();
			}
			else {
				if (this.prResizeEnabled) {
					this.EnableResizeCursor(aEventArgs.X, aEventArgs.Y);
				}
			}
		}


		/// <summary>
		/// Leaving Main clears both resize flags, ending a resize drag, and resets the cursor.
		/// </summary>
		private void Main_MouseLeave(object sender, EventArgs e) {
			this.Cursor = Cursors.Default;
			this.prResizeAvailable = false;
			if (this.prResizeActive) {
				this.EndResizeDrag();
			}
		}


		private void HeaderArea_MouseDown(System.Object aSender, System.Windows.Forms.MouseEventArgs aEventArgs) {
			this.StartHeaderDrag();
		}


		private void HeaderArea_MouseMove(System.Object aSender, System.Windows.Forms.MouseEventArgs aEventArgs) {
			this.ContinueHeaderDrag();
		}


		private void HeaderArea_MouseUp(System.Object aSender, System.Windows.Forms.MouseEventArgs aEventArgs) {
			this.EndHeaderDrag();
		}


		private void WindowCaption_MouseDown(System.Object aSender, System.Windows.Forms.MouseEventArgs aEventArgs) {
			this.StartHeaderDrag();
		}


		private void WindowCaption_MouseMove(System.Object aSender, System.Windows.Forms.MouseEventArgs aEventArgs) {
			this.ContinueHeaderDrag();
		}


		private void WindowCaption_MouseUp(System.Object aSender, System.Windows.Forms.MouseEventArgs aEventArgs) {
			this.EndHeaderDrag();
		}


		private void StartHeaderDrag() {
			if (!this.prHeaderDragActive) {
				// Bringing the window to the front makes it paint over any sibling windows while
				// it moves.
				this.BringToFront();

				// Record start point
				this.prLastMouseLocation = Cursor.Position;

				this.prHeaderDragActive = true;
			}
		}


		/// <summary>
		/// The test is on the cursor position, not on the window bounds. Only the left and top of
		/// the parent are checked. When the cursor is at or beyond them, prLastMouseLocation is not
		/// updated, so the whole delta is applied once the cursor comes back. For example, a last
		/// position of (100,100) and a cursor at (110,95) move the window by +10 and -5.
		/// </summary>
		private void ContinueHeaderDrag() {
			if (this.prHeaderDragActive) {
				// Find new mouse location
				Point currentMouseLocation = Cursor.Position;

				// Drag is only performed where window remains within the boundaries of its parent control
				Point currentLocationRelativeForm = this.Parent.PointToClient(currentMouseLocation);
				if((currentLocationRelativeForm.X > 0) && (currentLocationRelativeForm.Y > 0)) {
					// Move window according to mouse shift
					this.Left = this.Left + (currentMouseLocation.X - this.prLastMouseLocation.X);
					this.Top = this.Top + (currentMouseLocation.Y - this.prLastMouseLocation.Y);

					// Update start point to current mouse location
					this.prLastMouseLocation = currentMouseLocation;

					// Invalidate parent container to prevent window trails
					this.Parent.Invalidate();
				}
			}
		}


		private void EndHeaderDrag() {
			if (this.prHeaderDragActive) {
				this.prHeaderDragActive = false;
			}
		}


		/// <summary>
		/// Coordinates are relative to Main. Corners are tested before single edges, so (2,183) on
		/// a 297×185 panel selects SW rather than W or S. There is no top edge, because the top is
		/// the header used for moving.
		/// </summary>
		private void EnableResizeCursor(int aCursorX, int aCursorY) {
			// SW quandrant
			int distanceFromLeft = aCursorX;
			int distanceFromRight = this.Main.Width - aCursorX;
			int distanceFromBottom = this.Main.Height - aCursorY;

			if ( (distanceFromLeft < 5)
			  && (distanceFromBottom < 5)) {
				this.Cursor = Cursors.SizeNESW;
				this.prCurrentResizeDir = Direction.SW;
				this.prResizeAvailable = true;
			}
			else if ( (distanceFromRight < 5)
				   && (distanceFromBottom < 5)) {
				this.Cursor = Cursors.SizeNWSE;
				this.prCurrentResizeDir = Direction.SE;
				this.prResizeAvailable = true;
			}
			else if (distanceFromLeft < 5) {
				this.Cursor = Cursors.SizeWE;
				this.prCurrentResizeDir = Direction.W;
				this.prResizeAvailable = true;
			}
			else if (distanceFromRight < 5) {
				this.Cursor = Cursors.SizeWE;
				this.prCurrentResizeDir = Direction.E;
				this.prResizeAvailable = true;
			}
			else if (distanceFromBottom < 5) {
				this.Cursor = Cursors.SizeNS;
				this.prCurrentResizeDir = Direction.S;
				this.prResizeAvailable = true;
			}
			else {
				this.Cursor = Cursors.Default;
				this.prResizeAvailable = false;
			}
		}


		/// <summary>
		/// Exactly one of the two content panels is visible after this call.
		/// </summary>
		public void SetDummyContentAreaVisible(Boolean aVisible) {
			this.ContentArea.Visible = !aVisible;
			this.DummyContentArea.BackColor = this.prBackgroundColour;
			this.DummyContentArea.Visible = aVisible;
		}


		private void StartResizeDrag() {
			this.BringToFront();

			this.prResizeActive = true;

			this.SetDummyContentAreaVisible(true);
		}


		/// <summary>
		/// Each step compares the current mouse position with the dragged edge's screen position,
		/// rather than adding up deltas. For SE with width 297, a cursor 20 pixels right of the
		/// corner gives width 317 and height round(307/1.416)+45 = 217+45 = 262. Top never changes.
		/// Each assignment to Width or Height raises Resize, which rebuilds the buffer.
		/// </summary>
		private void ContinueResizeDrag() {
			this.HeaderArea.SuspendLayout();
			this.Main.SuspendLayout();
			this.SuspendLayout();

			// Get mouse location - do not use calculated SHIFT as Cursor may have 
			//						departed from the window so calcs will not be accurate
			Point mouseLocation = Control.MousePosition;
			int oldLeft = this.Left;
			int oldTop = this.Top;
			int newWidth = this.Width;
			int newHeight = this.Height;

			switch (this.prCurrentResizeDir) {
				case Direction.SE: {
						System.Drawing.Point relSEPoint = this.PointToScreen(new Point(newWidth, newHeight));
						int shiftX = mouseLocation.X - relSEPoint.X;

						if (shiftX != 0) {
							if (newWidth + shiftX < MinWidth) {
								newWidth = MinWidth;
							}
							else {
								newWidth += shiftX;
							}

							newHeight = this.CalculateHeightFromWidth(newWidth);
						}
					}
					break;
				case Direction.SW: {
						Point relSWPoint = this.PointToScreen(new Point(0, newHeight));
						int shiftX = mouseLocation.X - relSWPoint.X;

						if (shiftX != 0) {
							if (newWidth - shiftX < MinWidth) {
								newWidth = MinWidth;
							}
							else {
								// The left edge moves by the shift and the width shrinks by the
								// same amount, so the right edge stays put. For example, Left 100
								// and width 300 with a shift of 30 become Left 130 and width 270.
								// When clamped to MinWidth, Left is not moved.
								oldLeft += shiftX;
								newWidth -= shiftX;
							}

							newHeight = this.CalculateHeightFromWidth(newWidth);
						}
					}
					break;
				case Direction.W: {
						Point relWPoint = this.PointToScreen(new Point(0, newHeight));
						int shiftX = mouseLocation.X - relWPoint.X;

						if (shiftX != 0) {
							if (newWidth - shiftX < MinWidth) {
								newWidth = MinWidth;
							}
							else {
								oldLeft += shiftX;
								newWidth -= shiftX;
							}

							newHeight = this.CalculateHeightFromWidth(newWidth);
						}
					}
					break;
				case Direction.E: {
						Point relEPoint = this.PointToScreen(new Point(newWidth, newHeight));
						int shiftX = mouseLocation.X - relEPoint.X;

						if (shiftX != 0) {
							if (newWidth + shiftX < MinWidth) {
								newWidth = MinWidth;
							}
							else {
								newWidth += shiftX;
							}

							newHeight = this.CalculateHeightFromWidth(newWidth);
						}
					}
					break;
				case Direction.S: {
						Point relSPoint = this.PointToScreen(new Point(newWidth, newHeight));
						int shiftY = mouseLocation.Y - relSPoint.Y;

						if (shiftY != 0) {
							// Width calculated from height
							if (newHeight + shiftY < this.CalculateHeightFromWidth(MinWidth)) {
								// Stop the window further decreasing in size
								newWidth = MinWidth;
								newHeight = this.CalculateHeightFromWidth(newWidth);
							}
							else {
								// For example, a height of 248 with a shift of +20 gives 268, so
								// the content is 223 high, 223×1.416 = 315.77, rounded to 316,
								// plus 10 makes a width of 326.
								newHeight += shiftY;
								newWidth = this.CalculateWidthFromHeight(newHeight);
							}
						}
					}
					break;
			}

			this.Left = oldLeft;
			this.Top = oldTop;
			this.Width = newWidth;
			this.Height = newHeight;

			this.ResumeLayout();
			this.Main.ResumeLayout();
			this.HeaderArea.ResumeLayout();
		}


		private void EndResizeDrag() {
			this.prResizeActive = false;
			this.SetDummyContentAreaVisible(false);
		}

		#region " Window Painting "
		/// <summary>
		/// The major border and the caption share one colour; the minor border and the background
		/// are each set separately.
		/// </summary>
		private void InitialiseColours() {
			this.prMajorBorderColour = Color.FromArgb(0xFF, System.Drawing.Color.FromArgb(0xF6, 0xCE, 0x0A));
			this.prMinorBorderColour = Color.FromArgb(0xFF, System.Drawing.Color.Black);
			this.prBackgroundColour = Color.FromArgb(0xFF, System.Drawing.Color.White);
			this.prCaptionColour = Color.FromArgb(0xFF, System.Drawing.Color.FromArgb(0xF6, 0xCE, 0x0A));
		}


		/// <summary>
		/// The areas are painted in order: border and background over the whole client area, then
		/// the header, then the separator, each one drawn over the previous. With Main's 5-pixel
		/// padding and the default size, the header is (5,5,287,30) and the separator is
		/// (5,35,287,5).
		/// </summary>
		private void DrawWindow(Graphics aGraphics, System.Boolean aWidthReset, System.Boolean aHeightReset) {
			this.HeaderArea.SuspendLayout();
			this.Main.SuspendLayout();
			this.SuspendLayout();

			SolidBrush backgroundBrush = new SolidBrush(this.prBackgroundColour);
			SolidBrush majorBorderBrush = new SolidBrush(this.prMajorBorderColour);
			SolidBrush minorBorderBrush = new SolidBrush(this.prMinorBorderColour);
			SolidBrush captionBrush = new SolidBrush(this.prCaptionColour);

			Rectangle drawArea;

			// this.ClientRectangle
			drawArea = this.ClientRectangle;
			this.PaintWindowBorder(aGraphics, drawArea, majorBorderBrush, minorBorderBrush, backgroundBrush);

			// this.ClientRectangle
			drawArea = new Rectangle(this.ClientRectangle.Left + this.Main.Padding.Left, this.ClientRectangle.Top + this.Main.Padding.Top, this.ClientRectangle.Width - (this.Main.Padding.Left + this.Main.Padding.Right), this.HeaderArea.Height);
			this.PaintWindowHeader(aGraphics, drawArea, captionBrush, majorBorderBrush, minorBorderBrush);

			// this.ClientRectangle
			drawArea = new Rectangle(this.ClientRectangle.Left + this.Main.Padding.Left, this.ClientRectangle.Top + this.Main.Padding.Top + this.HeaderArea.Height, this.ClientRectangle.Width - (this.Main.Padding.Left + this.Main.Padding.Right), this.Seperator.Height);
			this.PaintSeperator(aGraphics, drawArea, majorBorderBrush, minorBorderBrush);

			backgroundBrush.Dispose();
			majorBorderBrush.Dispose();
			minorBorderBrush.Dispose();
			captionBrush.Dispose();

			this.ResumeLayout();
			this.Main.ResumeLayout();
			this.HeaderArea.ResumeLayout();
		}


		private void PaintWindowBorder(Graphics aGraphics, Rectangle aDrawingArea, Brush aMajorBorderBrush, Brush aMinorBorderBrush, Brush aBackgroundBrush) {
			// Applying a paint event whilst closing the form (or from another thread etc) causes index out of ranger errors against graphic objects (see CreateBackbuffer function)
			if (this.IsDisposed) {
				return;
			}

			// The size is reduced by 1 because a GDI+ outline covers width+1 pixels, so the
			// outermost line lands on the last pixel column and row.
			Rectangle drawingRectangle = new Rectangle(aDrawingArea.Location, new Size(aDrawingArea.Size.Width - 1, aDrawingArea.Size.Height - 1));
			Pen majorBorderPen = new Pen(aMajorBorderBrush);
			Pen minorBorderPen = new Pen(aMinorBorderBrush);

			aGraphics.DrawRectangle(minorBorderPen, drawingRectangle);
			// Five nested 1-pixel outlines are drawn: two minor, one major at an inset of 2, then
			// two minor. The background fill starts at an inset of 5, which is (5,5,287,175) for
			// the default size.
			aGraphics.DrawRectangle(minorBorderPen, this.ContractRectangle(drawingRectangle, 1));
			aGraphics.DrawRectangle(majorBorderPen, this.ContractRectangle(drawingRectangle, 2));
			aGraphics.DrawRectangle(minorBorderPen, this.ContractRectangle(drawingRectangle, 3));
			aGraphics.DrawRectangle(minorBorderPen, this.ContractRectangle(drawingRectangle, 4));

			majorBorderPen.Dispose();
			minorBorderPen.Dispose();

			aGraphics.FillRectangle(aBackgroundBrush, this.ContractRectangle(aDrawingArea, 5));
		}


		private void PaintSeperator(Graphics aGraphics, Rectangle aDrawingArea, Brush aMajorBorderBrush, Brush aMinorBorderBrush) {
			// Applying a paint event whilst closing the form (or from another thread etc) causes index out of ranger errors against graphic objects (see CreateBackbuffer function)
			if (this.IsDisposed) {
				return;
			}

			aGraphics.FillRectangle(aMinorBorderBrush, aDrawingArea);
			// Shrinking 2 pixels top and bottom leaves a 1-pixel major line in the middle of the
			// 5-pixel band. Widening 2 pixels each side turns (5,35,287,5) into (3,37,291,1),
			// which meets the border's major line at x=2 and x=294.
			aDrawingArea = new Rectangle(aDrawingArea.Left - 2, aDrawingArea.Top + 2, aDrawingArea.Width + 4, aDrawingArea.Height - 4);
			aGraphics.FillRectangle(aMajorBorderBrush, aDrawingArea);
		}


		private void PaintWindowHeader(Graphics aGraphics, Rectangle aDrawingArea, Brush aCaptionBrush, Brush aMajorBorderBrush, Brush aMinorBorderBrush) {
			// Applying a paint event whilst closing the form (or from another thread etc) causes index out of ranger errors against graphic objects (see CreateBackbuffer function)
			if (this.IsDisposed) {
				return;
			}

			TextRenderingHint previousRenderingHint = aGraphics.TextRenderingHint;
			aGraphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

			aGraphics.FillRectangle(aCaptionBrush, aDrawingArea);

			// The caption is measured with the header width as its wrapping limit, and then
			// centred vertically in the header's height.
			SizeF size = aGraphics.MeasureString(this.Caption, this.CaptionFont, this.HeaderArea.Width);

			float vCenter = (this.HeaderArea.Height - size.Height)/2;

			aGraphics.DrawString(this.Caption, this.prCaptionFont, Brushes.Black, new PointF(aDrawingArea.Left, aDrawingArea.Top + vCenter));

			SizeF subSize = aGraphics.MeasureString(this.SubCaption, this.prSubCaptionFont);
			vCenter = this.HeaderArea.Height - subSize.Height;

			// The sub-caption is right-aligned against the header's right edge and drawn at the
			// header's top.
			aGraphics.DrawString(this.SubCaption, this.prSubCaptionFont, Brushes.Black, new PointF(aDrawingArea.Left + (aDrawingArea.Width - subSize.Width), aDrawingArea.Top));

			aGraphics.TextRenderingHint = previousRenderingHint;
		}


		private void PaintWindowContentArea(Graphics aGraphics, Brush aMajorBorderBrush, Brush aMinorBorderBrush, Brush aBackgroundBrush) {
			// Applying a paint event whilst closing the form (or from another thread etc) causes index out of ranger errors against graphic objects (see CreateBackbuffer function)
			if (this.IsDisposed) {
				return;
			}

			// Although we have a location within ContentArea.ClientRectangle - we must convert this to the location relative to the form as
			// prBufferedGraphics is initialised with respect to the form.

			// Retrieve the content area bounds relative to the screen
			Rectangle contentAreaRectangle = this.ContentArea.RectangleToScreen(this.ContentArea.ClientRectangle);
			// Retrieve these bounds relative to the control in which they are to be rendered
			contentAreaRectangle = this.RectangleToClient(contentAreaRectangle);

			contentAreaRectangle.Width -= 1;
			contentAreaRectangle.Height -= 1;

			// Draw inner border and background
			aGraphics.FillRectangle(aMinorBorderBrush, contentAreaRectangle);
			// Filling the full rectangle with the minor brush and then the area 1 pixel in with
			// the background leaves a 1-pixel minor outline.
			aGraphics.FillRectangle(aBackgroundBrush, ContractRectangle(contentAreaRectangle, 1));
		}


		private Rectangle ContractRectangle(Rectangle aRect, int aPixels) {
			// Insets every side by aPixels, so the width and height each shrink by twice that
			// amount. For example, (0,0,296,184) with 2 gives (2,2,292,180).
			return new Rectangle(aRect.Left + aPixels, aRect.Top + aPixels, aRect.Width - (aPixels * 2), aRect.Height - (aPixels * 2));
		}
		#endregion


		#region " Designer generated code "
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (this.components != null) {
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Docking works through the Controls collection from the last-added control to the first.
		/// HeaderArea, added last, therefore takes the top at y=5, Seperator sits below it at y=35,
		/// and the fill panels take the rest from y=40.
		/// </summary>
		private void InitializeComponent() {
			this.ContentArea = new System.Windows.Forms.Panel();
			this.HeaderArea = new System.Windows.Forms.Panel();
			this.Seperator = new System.Windows.Forms.Panel();
			this.Main = new System.Windows.Forms.Panel();
			this.DummyContentArea = new System.Windows.Forms.Panel();
			this.Main.SuspendLayout();
			this.SuspendLayout();
			// 
			// ContentArea
			// 
			this.ContentArea.BackColor = System.Drawing.Color.Transparent;
			this.ContentArea.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ContentArea.Location = new System.Drawing.Point(5, 40);
			this.ContentArea.Name = "ContentArea";
			this.ContentArea.Padding = new System.Windows.Forms.Padding(2);
			this.ContentArea.Size = new System.Drawing.Size(287, 140);
			this.ContentArea.TabIndex = 3;
			// 
			// HeaderArea
			// 
			this.HeaderArea.BackColor = System.Drawing.Color.Transparent;
			this.HeaderArea.Dock = System.Windows.Forms.DockStyle.Top;
			this.HeaderArea.Location = new System.Drawing.Point(5, 5);
			this.HeaderArea.Margin = new System.Windows.Forms.Padding(0);
			this.HeaderArea.Name = "HeaderArea";
			this.HeaderArea.Padding = new System.Windows.Forms.Padding(2);
			this.HeaderArea.Size = new System.Drawing.Size(287, 30);
			this.HeaderArea.TabIndex = 6;
			// 
			// Seperator
			// 
			this.Seperator.Dock = System.Windows.Forms.DockStyle.Top;
			this.Seperator.Location = new System.Drawing.Point(5, 35);
			this.Seperator.Name = "Seperator";
			this.Seperator.Size = new System.Drawing.Size(287, 5);
			this.Seperator.TabIndex = 2;
			// 
			// Main
			// 
			this.Main.BackColor = System.Drawing.Color.Transparent;
			this.Main.Controls.Add(this.ContentArea);
			this.Main.Controls.Add(this.DummyContentArea);
			this.Main.Controls.Add(this.Seperator);
			this.Main.Controls.Add(this.HeaderArea);
			this.Main.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Main.Location = new System.Drawing.Point(0, 0);
			this.Main.Name = "Main";
			this.Main.Padding = new System.Windows.Forms.Padding(5);
			this.Main.Size = new System.Drawing.Size(297, 185);
			this.Main.TabIndex = 7;
			// 
			// DummyContentArea
			// 
			this.DummyContentArea.BackColor = System.Drawing.Color.Transparent;
			this.DummyContentArea.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DummyContentArea.Location = new System.Drawing.Point(5, 40);
			this.DummyContentArea.Name = "DummyContentArea";
			this.DummyContentArea.Padding = new System.Windows.Forms.Padding(2);
			this.DummyContentArea.Size = new System.Drawing.Size(287, 140);
			this.DummyContentArea.TabIndex = 7;
			this.DummyContentArea.Visible = false;
			// 
			// FloatingWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.Main);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "FloatingWindow";
			this.Size = new System.Drawing.Size(297, 185);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.FloatingWindow_Paint);
			this.Resize += new System.EventHandler(this.FloatingWindow_Resize);
			this.Main.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
