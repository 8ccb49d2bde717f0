/*
 * Displays a grayscale window of an image buffer held by a CoreService and lets the user zoom,
 * pan, outline a region, save the view or the region to a file, and request grey-level histograms.
 * The view state is the signed Zoom, the buffer-space origin PtSrc0 and the buffer size
 * m_BuffSize. Every zoom, scroll, key, mouse or toolbar action first changes that state through
 * ZoomIn, ZoomOut, ZoomPan or ScrollX/ScrollY, then calls LoadImageData to refetch the visible
 * window into m_Bmp and resync the scrollbars, then invalidates the panel so its Paint handler
 * redraws. ShowDialog must run before any of this, because it sets svc and m_BuffSize.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;


namespace SELLANEX
{
	/// <summary>
	/// Summary description for ImgView.
	/// </summary>
	public class ImgView : System.Windows.Forms.Form
	{
		/// <summary>
		/// Reads the panel background colour from the "MainBackgroundColor" setting. It always
		/// returns true, and only ArgumentOutOfRangeException is caught here; any other exception
		/// from the lookup or the parse reaches the caller.
		/// </summary>
		public bool LoadConfig( Settings s )
		{
			bool result = true;
			
			//Load main background color
			try
			{
				Setting item = s.Item("MainBackgroundColor");
				panel.BackColor = ARGBColor.FromString(item.Value);    
			}
			catch(ArgumentOutOfRangeException)
			{
				// Fallback used when reading or parsing the setting raises
				// ArgumentOutOfRangeException.
				panel.BackColor = System.Drawing.Color.Gray;
			}
			return result;
		}
		
		/// <summary>
		/// Writes nothing into the settings and always returns true.
		/// </summary>
		public bool StoreConfig( Settings s )
		{
			bool result = true;

			return result;
		}
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.StatusBar m_statusBar;
		private System.Windows.Forms.ToolBar m_toolbar;
		private System.Windows.Forms.ImageList m_iconsList;

		/// <summary>
		/// The two placeholders receive the magnification and reduction parts of the ratio,
		/// computed in the Paint handler.
		/// </summary>
		private const string sCaptionMsg = "Image Zoom [{0}:{1}] - LClick to select / RClick to center";
		private const string sGrayLvlDropMsg = "X={0} Y={1} GrayLevel={2}";
		private const string sSelectionSizeMsg = "Selection area on real image: (W={0} x H={1}) pixels";
		private const string sCursorOffImageMsg = "Cursor Off Image";
		private const string sFileTypesFilterMsg = "Windows Bitmap File|*.bmp|JPEG File|*.jp*|TIFF File|*.tif*";
		private const string sFileNameFormatMsg = "Img{0}-{1}-{2}@{3}{4}{5}";
		private const string sReadingImagePleasWaitMsg = "Reading in the image to be saved... please wait";
		private const string sWritingImagePleasWaitMsg = "Now saving the image... please wait";
		private const string sFetchingDataPleasWaitMsg = "Fetching data from source buffer area: ({0}, {1})->({2}, {3})... please wait";
		private const string HelpMsg = "Usage: Mouse Wheel or KPAD+/- to Zoom the image In/Out, Click'n'drag or cursorkeys to pan the image, Click + drag selected area to compute Grey Level Histograms";
		private const string sImageReadErrorMsg = "Impossible to read image data from decoding core";
		private const string sImageWriteErrorMsg = "Image save Operation Error. Please try again";
		private const string sImageReadOKMsg = "Image data successfuly captured";
		private const string sImageCopyErrorMsg = "Image data copy error[{0}]\\n\\r on area {1}x{2}";
		private const string sImageWriteWarningMsg = "The displayed image is saved in full resolution (sampling factor 1:1).\n\rThe view factor is 1:{0} thus saving process will require a long\n\rprocessing time and may have unpredictable results.\n\r\n\rAre you sure You want to continue?\n\r\n\r[TIP: for best results use zoom factors in the range 1:20 - 20:1]";
		
		private const int iMaxZoomOutFactor = 20;	// = 1:20
		private const int iMaxZoomInFactor = -18;	// = 18:1
		
		// BigZoom factor:
		private const uint BIGZOOM = 4;
		
		// threshold in pixels: value that cursor has to move to engage drag-and-drop
		private const int DRAGDROPTHRESHOLD = 10;
		
		//altri parametri
		private FlickerFreePanel panel;
		private System.Windows.Forms.ToolBarButton toolBarButtonZoomIn;
		private System.Windows.Forms.ToolBarButton toolBarButtonSep1;
		private System.Windows.Forms.ToolBarButton toolBarButtonZoomPan;
		private System.Windows.Forms.ToolBarButton toolBarButtonSep2;
		private System.Windows.Forms.ToolBarButton toolBarButtonZoomOut;
		private System.Windows.Forms.ToolBarButton toolBarButtonSep3;
		private System.Windows.Forms.ToolBarButton toolBarButtonSaveImage;
		private System.Windows.Forms.HScrollBar ScrollHorizontal;
		private System.Windows.Forms.VScrollBar ScrollVertical;
		
		private CoreService svc;
		/// <summary>
		/// Top-left corner of the visible window, in source-buffer pixels; every scroll path clamps
		/// it to the buffer.
		/// </summary>
		private Point PtSrc0 = new Point(0, 0) ;
		/// <summary>
		/// A 1x1 placeholder, so Paint and MouseMove have a bitmap to measure before the first
		/// LoadImageData replaces it.
		/// </summary>
		private Bitmap m_Bmp = new Bitmap(1, 1, PixelFormat.Format8bppIndexed);
		private Size m_BuffSize;
		/// <summary>
		/// Arrow-key step in panel pixels. Zoom methods set it to 1 - Zoom when zoomed in and to 1
		/// otherwise, so one key press moves exactly one source pixel (zoomed in) or one display
		/// pixel (zoomed out).
		/// </summary>
		private int iScrollFactor = 1;
		private System.Windows.Forms.ToolBarButton toolBarButtonSavePartialImage;
		private System.Windows.Forms.ToolBarButton toolBarButtonComputeHistograms;
		private System.Windows.Forms.ToolBarButton toolBarButtonSep4;
		private System.Drawing.Pen SelectionPen = System.Drawing.Pens.Red;
		
		public ImgView(Settings sts)
		{
			this.InitializeComponent();
			// Must follow InitializeComponent, because LoadConfig writes to the panel that it
			// creates.
			this.LoadConfig(sts);
		}
		
		/// <summary>
		/// Widths and heights cancel out to the client width minus the vertical scrollbar and the
		/// client height minus toolbar, status bar and horizontal scrollbar; with the designer
		/// sizes this is 552-16 = 536 by 398-24-16-16 = 342.
		/// </summary>
		public Size DstArea { get { return new Size(Width - (Width - ClientRectangle.Width) - ScrollVertical.Width, Height - (Height - ClientRectangle.Height + m_toolbar.Height + m_statusBar.Height + ScrollHorizontal.Height)); } }
		/// <summary>
		/// Left margin of the image, which the Paint handler centres horizontally in the panel:
		/// panel points are moved by it before they are taken as image points.
		/// </summary>
		private int ImgLeft { get { return Math.Max(0, (DstArea.Width - m_Bmp.Width) / 2); } }

		/// <summary>
		/// Scrollbar ranges and values are in source pixels, matching PtSrc0, while DstArea is
		/// converted from panel pixels first.
		/// </summary>
		private void UpdateScrollbars()
		{
			int cx = iDstToiSrc(DstArea.Width);
			int cy = iDstToiSrc(DstArea.Height);
			// The assignment inside the condition enables a bar only when the visible source
			// extent is smaller than the buffer, and the range is set only in that case.
			if (ScrollHorizontal.Enabled = (cx < m_BuffSize.Width))
			{
				ScrollHorizontal.Maximum = m_BuffSize.Width;
				// A page step is three quarters of the visible extent and a line step a fifth of
				// that; at 1:4 with 536 panel pixels, cx = 2144, so LargeChange = 1608 and
				// SmallChange = 321.
				ScrollHorizontal.LargeChange = 3 * cx / 4;
				ScrollHorizontal.SmallChange = ScrollHorizontal.LargeChange / 5;
				ScrollHorizontal.Value = PtSrc0.X;
			}
			if (ScrollVertical.Enabled = (cy < m_BuffSize.Height))
			{
				ScrollVertical.Maximum = m_BuffSize.Height;
				ScrollVertical.LargeChange = 3 * cy / 4;
				ScrollVertical.SmallChange = ScrollVertical.LargeChange / 5;
				ScrollVertical.Value = PtSrc0.Y;
			}
		}

		/// <summary>
		/// Fetches the window starting at PtSrc0 from the service, already resampled by
		/// iZoomFactor, and copies the raw bytes into the 8-bit indexed m_Bmp row by row through
		/// Scan0.
		/// </summary>
		private void LoadImageData(Size PanelSize, int iZoomFactor)
		{
			// When zoomed in, adding factor-1 makes the following division round up, so the source
			// window covers the whole panel: at factor 3 a 100-pixel panel gives 102/3 = 34 source
			// pixels (102 display) instead of 33 (99).
			if (Zoom < 0)
			{
				PanelSize.Width += -Zoom;
				PanelSize.Height += -Zoom;
			}
			Size szSrc = SzDstToSzSrc(PanelSize);
			if (szSrc.Width > m_BuffSize.Width) szSrc.Width = m_BuffSize.Width;
			if (szSrc.Height > m_BuffSize.Height) szSrc.Height = m_BuffSize.Height;
			Size szDst = SzSrcToSzDst(szSrc);
			// The display width is cut down so that Marshal.Copy of a contiguous array matches the
			// bitmap stride, which is padded to 4 bytes for 8 bpp.
			if (Zoom >= 0)
				szDst.Width &= ~3;
			else
			{
				// When zoomed in, the width must also be a whole number of magnified pixels. i
				// becomes a multiple of both 4 and the factor: factor 2 gives 4, factor 3 gives
				// 12, and factor 4 stays 4.
				int i = 1 - Zoom;
				if ((i % 2) != 0)
					i *= 4;
				else if ((i % 4) != 0)
					i *= 2;
				szDst.Width = ((szDst.Width / i) * i);
			}
			// Keeps the window inside the buffer; pulling the origin back first and then clamping
			// it to zero means a buffer smaller than the window ends up at origin 0.
			int rx = szSrc.Width + PtSrc0.X;
			int ry = szSrc.Height + PtSrc0.Y;
			if (rx > m_BuffSize.Width) PtSrc0.X = m_BuffSize.Width - szSrc.Width;
			if (ry > m_BuffSize.Height) PtSrc0.Y = m_BuffSize.Height - szSrc.Height;
			if (PtSrc0.X < 0) PtSrc0.X = 0;
			if (PtSrc0.Y < 0) PtSrc0.Y = 0;
			Array ImgArray;
			// The returned array is assumed to hold szDst.Width * szDst.Height bytes, because all
			// of it is copied into the bitmap below.
			svc.GetImageBufferWindow(PtSrc0.X, PtSrc0.Y, szDst.Width, szDst.Height, iZoomFactor, out ImgArray);

			Rectangle r = new Rectangle(0, 0, szDst.Width, szDst.Height) ;
			// The bitmap is only recreated when the size changes; each new one gets a 256-entry
			// palette where index j is grey (j, j, j), so the byte values are shown as grey
			// levels.
			if (szDst != m_Bmp.Size)
			{
				m_Bmp.Dispose();
				m_Bmp = new Bitmap(r.Width, r.Height, PixelFormat.Format8bppIndexed);
				ColorPalette cp = m_Bmp.Palette;
				for (int j=0; j < cp.Entries.Length; j++)
					cp.Entries[j] = Color.FromArgb(255, j, j, j);
				m_Bmp.Palette = cp;
			}
			BitmapData bd = m_Bmp.LockBits(r, ImageLockMode.WriteOnly, m_Bmp.PixelFormat);
			Marshal.Copy((byte[])(ImgArray), 0, bd.Scan0, ImgArray.Length);
			m_Bmp.UnlockBits(bd);
			UpdateScrollbars();
		}

		/// <summary>
		/// Returns OK right after showing the form modelessly, or Cancel after a message box if the
		/// service reports no buffer for iSlaveId.
		/// </summary>
		public DialogResult ShowDialog(int iSlaveId, CoreService S)
		{
			svc = S;
			int w, h;
			if (svc.GetImageBufferSize(iSlaveId, out w, out h))
			{
				m_BuffSize = new Size(w, h);
				// Integer ratios choose the initial reduction: a 2048x1500 buffer in a 536x336
				// panel gives max(3, 4) = 4, that is 1:5; a buffer smaller than the panel gives 0
				// (1:1). m_ZoomPan is left unchanged here.
				Zoom = System.Math.Max(m_BuffSize.Width / panel.Width, m_BuffSize.Height / panel.Height);
				LoadImageData(DstArea, Zoom);
				this.TopMost = true;
				this.Visible = true;
				this.Show();
				if (this.CanFocus)
					this.Focus();
				return DialogResult.OK;
			}
			else
			{
				MessageBox.Show("There is no Image Buffer to visualize for the selected decoder.", "Oops!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return DialogResult.Cancel;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// Builds the toolbar, status bar, scrollbars and panel and wires their events; KeyPreview
		/// lets the form's KeyDown see keys before the focused control does.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImgView));
			this.m_statusBar = new System.Windows.Forms.StatusBar();
			this.m_toolbar = new System.Windows.Forms.ToolBar();
			this.toolBarButtonZoomIn = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonZoomPan = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonZoomOut = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSaveImage = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSavePartialImage = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonComputeHistograms = new System.Windows.Forms.ToolBarButton();
			this.m_iconsList = new System.Windows.Forms.ImageList(this.components);
			this.panel = new FlickerFreePanel();
			this.ScrollVertical = new System.Windows.Forms.VScrollBar();
			this.ScrollHorizontal = new System.Windows.Forms.HScrollBar();
			this.SuspendLayout();
			// 
			// m_statusBar
			// 
			this.m_statusBar.CausesValidation = false;
			this.m_statusBar.Location = new System.Drawing.Point(0, 382);
			this.m_statusBar.Name = "m_statusBar";
			this.m_statusBar.Size = new System.Drawing.Size(552, 16);
			this.m_statusBar.TabIndex = 0;
			// 
			// m_toolbar
			// 
			this.m_toolbar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.m_toolbar.AutoSize = false;
			this.m_toolbar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_toolbar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						 this.toolBarButtonZoomIn,
																						 this.toolBarButtonSep1,
																						 this.toolBarButtonZoomPan,
																						 this.toolBarButtonSep2,
																						 this.toolBarButtonZoomOut,
																						 this.toolBarButtonSep3,
																						 this.toolBarButtonSaveImage,
																						 this.toolBarButtonSavePartialImage,
																						 this.toolBarButtonSep4,
																						 this.toolBarButtonComputeHistograms});
			this.m_toolbar.ButtonSize = new System.Drawing.Size(16, 16);
			this.m_toolbar.CausesValidation = false;
			this.m_toolbar.Divider = false;
			this.m_toolbar.DropDownArrows = true;
			this.m_toolbar.ImageList = this.m_iconsList;
			this.m_toolbar.Location = new System.Drawing.Point(0, 0);
			this.m_toolbar.Name = "m_toolbar";
			this.m_toolbar.ShowToolTips = true;
			this.m_toolbar.Size = new System.Drawing.Size(552, 24);
			this.m_toolbar.TabIndex = 1;
			this.m_toolbar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.m_toolbar_ButtonClick);
			// 
			// toolBarButtonZoomIn
			// 
			this.toolBarButtonZoomIn.ImageIndex = 0;
			this.toolBarButtonZoomIn.Name = "toolBarButtonZoomIn";
			this.toolBarButtonZoomIn.ToolTipText = "Zoom In";
			// 
			// toolBarButtonSep1
			// 
			this.toolBarButtonSep1.Name = "toolBarButtonSep1";
			this.toolBarButtonSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonZoomPan
			// 
			this.toolBarButtonZoomPan.ImageIndex = 1;
			this.toolBarButtonZoomPan.Name = "toolBarButtonZoomPan";
			this.toolBarButtonZoomPan.ToolTipText = "Zoom To fit";
			// 
			// toolBarButtonSep2
			// 
			this.toolBarButtonSep2.Name = "toolBarButtonSep2";
			this.toolBarButtonSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonZoomOut
			// 
			this.toolBarButtonZoomOut.ImageIndex = 2;
			this.toolBarButtonZoomOut.Name = "toolBarButtonZoomOut";
			this.toolBarButtonZoomOut.ToolTipText = "Zoom Out";
			// 
			// toolBarButtonSep3
			// 
			this.toolBarButtonSep3.Name = "toolBarButtonSep3";
			this.toolBarButtonSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonSaveImage
			// 
			this.toolBarButtonSaveImage.ImageIndex = 3;
			this.toolBarButtonSaveImage.Name = "toolBarButtonSaveImage";
			this.toolBarButtonSaveImage.ToolTipText = "Save Current View To File...";
			// 
			// toolBarButtonSavePartialImage
			// 
			this.toolBarButtonSavePartialImage.Enabled = false;
			this.toolBarButtonSavePartialImage.ImageIndex = 4;
			this.toolBarButtonSavePartialImage.Name = "toolBarButtonSavePartialImage";
			this.toolBarButtonSavePartialImage.ToolTipText = "Save Current Selection To File...";
			// 
			// toolBarButtonSep4
			// 
			this.toolBarButtonSep4.Name = "toolBarButtonSep4";
			this.toolBarButtonSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonComputeHistograms
			// 
			this.toolBarButtonComputeHistograms.Enabled = false;
			this.toolBarButtonComputeHistograms.ImageIndex = 5;
			this.toolBarButtonComputeHistograms.Name = "toolBarButtonComputeHistograms";
			this.toolBarButtonComputeHistograms.ToolTipText = "Compute Histograms on selected region...";
			// 
			// m_iconsList
			// 
			this.m_iconsList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_iconsList.ImageStream")));
			this.m_iconsList.TransparentColor = System.Drawing.Color.Transparent;
			this.m_iconsList.Images.SetKeyName(0, "");
			this.m_iconsList.Images.SetKeyName(1, "");
			this.m_iconsList.Images.SetKeyName(2, "");
			this.m_iconsList.Images.SetKeyName(3, "");
			this.m_iconsList.Images.SetKeyName(4, "");
			this.m_iconsList.Images.SetKeyName(5, "");
			// 
			// panel
			// 
			this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel.Cursor = System.Windows.Forms.Cursors.Cross;
			this.panel.Location = new System.Drawing.Point(0, 24);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(536, 336);
			this.panel.TabIndex = 2;
			this.panel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ImgView_panel_MouseDown);
			this.panel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ImgView_panel_MouseMove);
			this.panel.Paint += new System.Windows.Forms.PaintEventHandler(this.ImageView_panel_Paint);
			this.panel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ImgView_panel_MouseUp);
			// 
			// ScrollVertical
			// 
			this.ScrollVertical.Dock = System.Windows.Forms.DockStyle.Right;
			this.ScrollVertical.Location = new System.Drawing.Point(536, 24);
			this.ScrollVertical.Name = "ScrollVertical";
			this.ScrollVertical.Size = new System.Drawing.Size(16, 342);
			this.ScrollVertical.TabIndex = 1;
			this.ScrollVertical.Scroll += new System.Windows.Forms.ScrollEventHandler(this.ScrollVertical_Scroll);
			// 
			// ScrollHorizontal
			// 
			this.ScrollHorizontal.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ScrollHorizontal.Location = new System.Drawing.Point(0, 366);
			this.ScrollHorizontal.Name = "ScrollHorizontal";
			this.ScrollHorizontal.Size = new System.Drawing.Size(552, 16);
			this.ScrollHorizontal.TabIndex = 0;
			this.ScrollHorizontal.Scroll += new System.Windows.Forms.ScrollEventHandler(this.ScrollHorizontal_Scroll);
			// 
			// ImgView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(552, 398);
			this.Controls.Add(this.ScrollVertical);
			this.Controls.Add(this.ScrollHorizontal);
			this.Controls.Add(this.panel);
			this.Controls.Add(this.m_toolbar);
			this.Controls.Add(this.m_statusBar);
			this.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "ImgView";
			this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.ImgView_MouseWheel);
			this.SizeChanged += new System.EventHandler(this.ImgView_Resize);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ImgView_KeyDown);
			this.ResumeLayout(false);

		}

		//////////////////////////////////////////////////
		#region [Coordinate conversion functions]

		//Sizing functions
		private int iSrcToiDst( int i )
		{  
			// Zoom < 0 means magnification by 1 - Zoom; Zoom >= 0 means reduction by 1 + Zoom. So
			// at Zoom = -2 one source pixel is 3 display pixels, and at Zoom = 3 one display pixel
			// is 4 source pixels.
			return ( Zoom < 0 ? i * (1 - Zoom) : i / (1 + Zoom) );
		}
		private int iDstToiSrc( int i )
		{  
			return ( Zoom < 0 ? i / (1 - Zoom) : i * (1 +  Zoom) );
		}
		/// <summary>
		/// Point conversions apply PtSrc0, while the size conversions below only scale.
		/// </summary>
		private Point PtSrcToPtDst( Point pin )
		{  
			Point pout = pin;
			pout.X = pin.X - PtSrc0.X ; 
			pout.Y = pin.Y - PtSrc0.Y ; 
			if (Zoom >= 0)
			{
				pout.X /= 1 + Zoom;  // zoom increment is ( z / z + 1 )
				pout.Y /= 1 + Zoom;  // zoom increment is ( z / z + 1 )
			}
			else
			{
				pout.X *= 1 - Zoom;  // zoom increment is ( z / z - 1 )
				pout.Y *= 1 - Zoom;  // zoom increment is ( z / z - 1 )
			}
			return pout;
		}
		/// <summary>
		/// Integer division truncates, so PtSrcToPtDst(PtDstToPtSrc(p)) snaps p to the start of its
		/// magnified pixel: at factor 3 with origin 0, x = 10 becomes 3 and then 9.
		/// </summary>
		private Point PtDstToPtSrc(Point pin)
		{
			Point pout = pin;
			if (Zoom >= 0)
			{
				pout.X *= 1 + Zoom;  // zoom increment is ( z / z + 1 )
				pout.Y *= 1 + Zoom;  // zoom increment is ( z / z + 1 )
			}
			else
			{
				pout.X /= 1 - Zoom;
				pout.Y /= 1 - Zoom;

			}
			pout.X += PtSrc0.X ; 
			pout.Y += PtSrc0.Y ; 
			return pout;
		}

		private Size SzSrcToSzDst(Size sin)
		{  
			Size sout = sin;
			if (Zoom >= 0)
			{
				sout.Width /= 1 + Zoom;
				sout.Height /= 1 + Zoom;
			}
			else
			{
				sout.Width *= 1 - Zoom;
				sout.Height *= 1 - Zoom;
			}
			return sout;
		}
		private Size SzDstToSzSrc( Size sin )
		{  
			Size sout = sin;
			if (Zoom >= 0)
			{
				sout.Width *= 1 + Zoom;// zoom increment is ( z / z + 1 )
				sout.Height *= 1 + Zoom;
			}
			else
			{
				sout.Width /= 1 - Zoom;
				sout.Height /= 1 - Zoom;
			}
			return sout;
		}

		#endregion
		///////////////////////////////////////////////////////
		//internal operations
		#region[Zoom & Pan functions]

		private void ZoomIn(uint uiFactor, Point ptZoomCenter)
		{
			// The offset of the zoom centre from the panel centre is taken before Zoom changes,
			// then applied through ScrollX/ScrollY, which convert it with the new zoom.
			Size ptDelta = new Size(ptZoomCenter.X - (panel.Size.Width / 2), ptZoomCenter.Y - (panel.Size.Height / 2));
			// iScrollFactor is computed from the value before the clamp below.
			Zoom -= (int)uiFactor;
			iScrollFactor = Zoom < 0 ? 1 - Zoom : 1;
			if (Zoom < iMaxZoomInFactor)
				Zoom = iMaxZoomInFactor;
			ScrollX(ptDelta.Width);
			ScrollY(ptDelta.Height);
			SelectionRectangleActive = false;
			bIsStickyMessage = false;
		}

		/// <summary>
		/// Zooms about the centre of the active selection, or else about the panel centre, where
		/// the offset is zero and the view only scales around its origin.
		/// </summary>
		private void ZoomIn(uint uiFactor)
		{
			if (SelectionRectangleActive)
			{
				Point ptSelCenter = new Point(selectionRectangle.X + (selectionRectangle.Width / 2), selectionRectangle.Y + (selectionRectangle.Height / 2));
				ZoomIn(uiFactor, ptSelCenter);
			}
			else
				ZoomIn(uiFactor, new Point(panel.Width / 2, panel.Height / 2));
		}

		private void ZoomIn()
		{
			ZoomIn(1);
		}

		private void ZoomOut(uint uiFactor, Point ptZoomCenter)
		{
			Size ptDelta = new Size(ptZoomCenter.X - (panel.Size.Width / 2), ptZoomCenter.Y - (panel.Size.Height / 2));
			Zoom += (int)uiFactor;
			iScrollFactor = Zoom < 0 ? 1 - Zoom : 1;
			if (Zoom > iMaxZoomOutFactor)
				Zoom = iMaxZoomOutFactor;
			// The offset is scaled to display units by SzSrcToSzDst and then back to source units
			// by ScrollX, so at Zoom 1 an offset of 100 becomes 50 and then 100 source pixels.
			// This recentring happens only while Zoom stays below m_ZoomPan - 1.
			if (Zoom < m_ZoomPan - 1)
			{
				ScrollX(SzSrcToSzDst(ptDelta).Width);
				ScrollY(SzSrcToSzDst(ptDelta).Height);
			}
			SelectionRectangleActive = false;
			bIsStickyMessage = false;
		}

		private void ZoomOut(uint uiFactor)
		{
			if (SelectionRectangleActive)
			{
				Point ptSelCenter = new Point(selectionRectangle.X + (selectionRectangle.Width / 2), selectionRectangle.Y + (selectionRectangle.Height / 2));
				ZoomOut(uiFactor, ptSelCenter);
			}
			else
				ZoomOut(uiFactor, new Point(panel.Width / 2, panel.Height / 2));
		}

		private void ZoomOut()
		{
			ZoomOut(1);
		}

		/// <summary>
		/// Fit-to-window zoom, using the same ratio as ShowDialog, and remembered in m_ZoomPan for
		/// ZoomOut's recentring test.
		/// </summary>
		private void ZoomPan()
		{
			Zoom = m_ZoomPan = System.Math.Max(m_BuffSize.Width / panel.Width, m_BuffSize.Height / panel.Height);
			iScrollFactor = Zoom < 0 ? 1 - Zoom : 1;
			SelectionRectangleActive = false;
		}
		private int m_Zoom;
		public int Zoom
		{
			get { return m_Zoom; }
			set { m_Zoom = value; }
		}
		/// <summary>
		/// Zero until ZoomPan first runs.
		/// </summary>
		private int m_ZoomPan;

		/// <summary>
		/// xPixels is in panel pixels. It is converted to source pixels, added to the origin, and
		/// the origin is clamped so the visible extent stays inside the buffer, and to zero when
		/// the buffer is narrower than the view.
		/// </summary>
		private void ScrollX(int xPixels)
		{
			int iVisibleSrc = this.iDstToiSrc(DstArea.Width);
			int iDelta = iDstToiSrc(xPixels);
			this.PtSrc0.X += iDelta;
			if ((this.PtSrc0.X + iVisibleSrc) > this.m_BuffSize.Width)
				this.PtSrc0.X = this.m_BuffSize.Width - iVisibleSrc;
			if (this.PtSrc0.X < 0)
				this.PtSrc0.X = 0;
			this.SelectionRectangleActive = false;
			bIsStickyMessage = false;
		}
		
		private void ScrollY(int yPixels)
		{
			int iVisibleSrc = this.iDstToiSrc(DstArea.Height);
			int iDelta = this.iDstToiSrc(yPixels);
			this.PtSrc0.Y += iDelta;
			if ((this.PtSrc0.Y + iVisibleSrc) > this.m_BuffSize.Height)
				this.PtSrc0.Y = this.m_BuffSize.Height - iVisibleSrc;
			if (this.PtSrc0.Y < 0)
				this.PtSrc0.Y = 0;
			this.SelectionRectangleActive = false;
			bIsStickyMessage = false;
		}

		/// <summary>
		/// Moves the clicked panel point to the panel centre; the caller must reload the image
		/// afterwards.
		/// </summary>
		private void ScrollImageToPoint(Point ptPoint)
		{
			Size sizeDelta = new Size(ptPoint.X - (panel.Size.Width / 2), ptPoint.Y - (panel.Size.Height / 2));
			ScrollX(sizeDelta.Width);
			ScrollY(sizeDelta.Height);
		}
		#endregion
		///////////////////////////////////////////////////////
		//form behavior
		#region[Form behaviour]
		private void ImgView_Resize(object sender, System.EventArgs e)
		{
			Size panelSize = DstArea;
			// Skips reloading when the drawing area has no positive size, for example when the
			// form is minimised.
			if ((panelSize.Height <= 0) || (DstArea.Width <= 0))
				return;
			LoadImageData(DstArea, Zoom);
			panel.Invalidate();
		}

		private void ImgView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Keys key = e.KeyCode;
			switch(key)
			{
				case System.Windows.Forms.Keys.Escape:
					this.Close();
					break;

				case System.Windows.Forms.Keys.Home:
					// Home moves to the top-left of the buffer; the reload below clamps the origin
					// again if needed.
					PtSrc0.X = PtSrc0.Y = 0;
					e.Handled = true;
					break;

				case System.Windows.Forms.Keys.Add:
					ZoomIn(e.Modifiers==System.Windows.Forms.Keys.Shift? BIGZOOM : 1);
					e.Handled=true;
					break;

				case System.Windows.Forms.Keys.Multiply:
					ZoomPan();
					e.Handled=true;
					break;

				case System.Windows.Forms.Keys.Subtract:
					ZoomOut(e.Modifiers==System.Windows.Forms.Keys.Shift? BIGZOOM : 1);
					e.Handled=true;
					break;

				// Pan keys
				case System.Windows.Forms.Keys.Right:
					// With iScrollFactor, each arrow press moves one source pixel when zoomed in
					// (at factor 3, iDstToiSrc(3) = 1) and one display pixel when zoomed out.
					ScrollX(iScrollFactor);
					e.Handled=true;
					break;

				case System.Windows.Forms.Keys.Left:
					ScrollX(-iScrollFactor);
					e.Handled=true;
					break;

				case System.Windows.Forms.Keys.Up:
					ScrollY(-iScrollFactor);
					e.Handled=true;
					break;

				case System.Windows.Forms.Keys.Down:
					ScrollY(iScrollFactor);
					e.Handled=true;
					break;

				case System.Windows.Forms.Keys.Help:
				case System.Windows.Forms.Keys.F1:
					MessageBox.Show(HelpMsg, "User's Guide", MessageBoxButtons.OK, MessageBoxIcon.Information);
					e.Handled = true;
					break;
			}
			// Every handled key triggers a reload and repaint; Escape is left unhandled, so
			// nothing is reloaded after Close.
			if( e.Handled )
			{
				LoadImageData(DstArea, Zoom);
				panel.Invalidate();
			}
		}

		private void ImgView_panel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (bIsOutlining)
				bIsOutlining = false;
			SelectionRectangleActive = false;
			bIsStickyMessage = false;
		
			// Left and middle buttons start a drag; the middle button marks it as a pan, which
			// MouseMove never turns into an outline.
			if ((e.Button == System.Windows.Forms.MouseButtons.Left) ||
				(e.Button == MouseButtons.Middle))
			{
				ptBeginDrag.X = e.X;
				ptBeginDrag.Y = e.Y;
				// Snaps the drag start to the panel corner of the source pixel under the cursor,
				// as the matching step in MouseUp does for the drag end.
				ptBeginDrag = PtSrcToPtDst(PtDstToPtSrc(ptBeginDrag));
				bBeginDrag = true;
				if(	e.Button == MouseButtons.Middle )
				{
					Cursor = Cursors.SizeAll;
					bBeginPan = true;
				}
			}
			else if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				ScrollImageToPoint(new Point(e.X, e.Y));
				LoadImageData(DstArea, Zoom);
			}
			panel.Invalidate();
		}
		/// <summary>
		/// Drag state shared by the mouse handlers: ptBeginDrag and ptEndDrag are panel
		/// coordinates, and they also give the region for the partial-save and histogram buttons.
		/// </summary>
		bool bBeginDrag = false;
		Point ptBeginDrag = new System.Drawing.Point(0, 0);
		Point ptEndDrag = new System.Drawing.Point(0, 0);
		Point curPos = new System.Drawing.Point(0, 0);
		Size szSelection = new Size(0, 0);
		bool bIsOutlining = false;
		bool bBeginPan = false;

		private void ImgView_panel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// get current mouse position
			curPos.X = e.X;
			curPos.Y = e.Y;
			
		
			// An outline starts only once the cursor has moved more than DRAGDROPTHRESHOLD pixels
			// on both axes, so a drag along a single axis never selects.
			if (	bBeginDrag && 
					(System.Math.Abs(curPos.X - ptBeginDrag.X) > DRAGDROPTHRESHOLD) &&  
					(System.Math.Abs(curPos.Y - ptBeginDrag.Y) > DRAGDROPTHRESHOLD) &&
					(!bBeginPan))
			{ 
				bIsOutlining = true;
			}
		
			if (bIsOutlining)
			{
				// Clamps the right edge to the drawn bitmap, which starts at ImgLeft, and the
				// bottom edge to the bitmap height.
				int iX1 = Math.Max(ptBeginDrag.X, e.X); 
				if (iX1 > ImgLeft + m_Bmp.Width)
					iX1 = ImgLeft + m_Bmp.Width - 1;
				int iX0 = Math.Min(ptBeginDrag.X, e.X);
				int iY1 = Math.Max(ptBeginDrag.Y, e.Y); 
				if (iY1 > m_Bmp.Height)
						iY1 = m_Bmp.Height - 1;
				int iY0 = Math.Min(ptBeginDrag.Y, e.Y); 
				int sX = iX1 - iX0;
				int sY = iY1 - iY0;
				szSelection.Width = (sX <= DstArea.Width ? sX : DstArea.Width);
				szSelection.Height =(sY <= DstArea.Height ? sY : DstArea.Height);
				// Converting to source size and back both reports the size in source pixels and
				// truncates the drawn size to whole magnified pixels.
				szSelection = SzDstToSzSrc(szSelection);
				Message = System.String.Format(sSelectionSizeMsg, szSelection.Width , szSelection.Height);
				szSelection = SzSrcToSzDst(szSelection);
				// Refresh repaints synchronously, erasing the previous outline before the new one
				// is drawn on a temporary Graphics.
				panel.Refresh();
				using (Graphics graph = panel.CreateGraphics())
					graph.DrawRectangle(SelectionPen, Math.Min(ptBeginDrag.X, curPos.X), Math.Min(ptBeginDrag.Y, curPos.Y), szSelection.Width, szSelection.Height);

			}
			else
			{
				Point Pinfo = new Point(curPos.X, curPos.Y);
				// Removes the same centring offset that Paint applies, but without ImgLeft's floor
				// at zero.
				Pinfo.X -= (DstArea.Width - m_Bmp.Width) / 2;
				
				// While a message is sticky, the selection size stays in the status bar instead of
				// the pixel readout.
				if (!bIsStickyMessage)
					if (Pinfo.X >= 0 && Pinfo.X < m_Bmp.Width && Pinfo.Y >= 0 && Pinfo.Y < m_Bmp.Height)
					{
						Color C = m_Bmp.GetPixel(Pinfo.X, Pinfo.Y);
						if (Pinfo.X < 0)
							Pinfo.X = 0;
						Point ptSrcPoint = PtDstToPtSrc(Pinfo);
						// With the grey palette, GetBrightness of (j, j, j) is j/255, so the
						// scaled value is the grey level j, printed at the source coordinates.
						Message = System.String.Format(sGrayLvlDropMsg, ptSrcPoint.X, ptSrcPoint.Y, (int)(C.GetBrightness() * 255));
					}
					else
						Message = System.String.Format(sCursorOffImageMsg);
			}
		}

		bool SelectionRectangleActive
		{
			get { return isSelectionActive; }
			set
			{
				// Both selection-dependent toolbar buttons follow the selection state.
				m_toolbar.Buttons[m_toolbar.Buttons.IndexOf(toolBarButtonSavePartialImage)].Enabled =
					m_toolbar.Buttons[m_toolbar.Buttons.IndexOf(toolBarButtonComputeHistograms)].Enabled = value;
				isSelectionActive = value;
			}
		}
		bool isSelectionActive = false;
		System.Drawing.Rectangle selectionRectangle;

		private void ImgView_panel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ptEndDrag = PtSrcToPtDst(PtDstToPtSrc( new Point(e.X, e.Y) ));
			bBeginDrag = false;
			// turn the pen off and panning
			if (bIsOutlining)
			{
				bIsOutlining = this.Capture= false;
				curPos.X = curPos.Y = 0;
				SelectionRectangleActive = true;
				// The stored rectangle is normalised to top-left, width and height in panel
				// coordinates, and Paint redraws it after each repaint.
				int iX0 = Math.Min(ptBeginDrag.X, ptEndDrag.X);
				int iY0 = Math.Min(ptBeginDrag.Y, ptEndDrag.Y);
				int iWidth = Math.Max(ptBeginDrag.X, ptEndDrag.X) - iX0; 
				int iHeight = Math.Max(ptBeginDrag.Y, ptEndDrag.Y) - iY0;
				selectionRectangle = new Rectangle(iX0, iY0, iWidth, iHeight);
				bIsStickyMessage = true;
			}
			else if(bBeginPan)
			{
				Cursor = Cursors.Arrow;
				// Scrolls by start minus end, so dragging the image to the right moves the view
				// origin to the left.
				ScrollX(ptBeginDrag.X - ptEndDrag.X);
				ScrollY(ptBeginDrag.Y - ptEndDrag.Y);
				bBeginPan = false;
			}
			LoadImageData(DstArea, Zoom);
			panel.Invalidate();
		}
		bool bFilterWheel = false;

		private void ImgView_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(!bFilterWheel)
			{
				// Flag that ignores wheel events arriving while a previous one is still being
				// handled.
				bFilterWheel = true;
				// A negative Delta zooms out about the selection or panel centre; any other delta
				// zooms in about the cursor position.
				if (-e.Delta > 0)
					ZoomOut();
				else
					ZoomIn(1, new System.Drawing.Point(e.X, e.Y));
				LoadImageData(DstArea, Zoom);
				panel.Invalidate();
				bFilterWheel = false;
			}
		}

		#endregion
		////////////////////////////////////////////////////////
		//File operations
		#region[Image Writing]
		
		//local declarations
		private const string sFileTypesFilter = sFileTypesFilterMsg;
		private const string sFileNameFormat = sFileNameFormatMsg;
		private const string sReadingImagePleasWait = sReadingImagePleasWaitMsg;
		private const string sWritingImagePleasWait = sWritingImagePleasWaitMsg;
		private const string sFetchingDataPleasWait = sFetchingDataPleasWaitMsg;

		/// <summary>
		/// Normalises two corners to top-left and bottom-right: (50, 10) and (20, 40) become (20,
		/// 10) and (50, 40).
		/// </summary>
		private void FindBoundingRect(ref Point inPoints1, ref Point inPoints2)
		{
			Point Ptemp1 = new Point(0, 0);
			Point Ptemp2 = new Point(0, 0);      		
			int iX0 = Math.Min(inPoints1.X, inPoints2.X);
			int iY0 = Math.Min(inPoints1.Y, inPoints2.Y);
			int iWidth  = Math.Max(inPoints1.X, inPoints2.X) - iX0; 
			int iHeight = Math.Max(inPoints1.Y, inPoints2.Y) - iY0;
		
			Ptemp1.X = iX0;
			Ptemp1.Y = iY0;
			Ptemp2.X = iX0 + iWidth;
			Ptemp2.Y = iY0 + iHeight;
		
			inPoints1 = Ptemp1;
			inPoints2 = Ptemp2;
		}
		//////////Save whole visible window view/////////////
		private void SaveImage()
		{
			// Saves the whole drawing area, from panel origin (0, 0) to DstArea.
			SaveImage(new System.Drawing.Point(0,0),
				new System.Drawing.Point(DstArea.Width, DstArea.Height));
		}

		private void SaveImage(System.Drawing.Point ptUpLeft, System.Drawing.Point ptBottomRight)
		{
			// Asks for confirmation only when the view reduction 1:(Zoom+1) is above 1:20, because
			// the region is fetched at full resolution.
			if (Zoom + 1 > iMaxZoomOutFactor)
			{
				string msg = System.String.Format(sImageWriteWarningMsg, Zoom + 1);
				DialogResult res = MessageBox.Show(msg, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
				if (res == DialogResult.No)
				{
					Message = "save action user canceled";
					return;
				}
			}
			SaveFileDialog saveFileDialog1 = new SaveFileDialog();
			saveFileDialog1.Filter = sFileTypesFilter;
			saveFileDialog1.FilterIndex = 1 ;
			saveFileDialog1.AddExtension = true;
			saveFileDialog1.OverwritePrompt = true;
			System.DateTime curDT = System.DateTime.Now;
			saveFileDialog1.FileName = System.String.Format(sFileNameFormat, curDT.Month, curDT.Day, curDT.Year, curDT.Hour, curDT.Minute, curDT.Second);
			//Restore gets confused by save file dialog
			string currdir = Directory.GetCurrentDirectory();
			// The working directory is saved before and restored after the dialog, whatever the
			// user chooses.
			bool bCancelled = saveFileDialog1.ShowDialog() == DialogResult.Cancel;
			Directory.SetCurrentDirectory(currdir);
			if (bCancelled)
				return;										//user has cancelled the operation
			
			ImageFormat imgFormat;
			// FilterIndex is 1-based and follows the order of the filter string; JPEG and TIFF
			// also get an extension appended to the chosen name.
			switch(saveFileDialog1.FilterIndex)
			{
				case 1:				
					imgFormat = ImageFormat.Bmp;
					break;
				case 2:
					imgFormat = ImageFormat.Jpeg;
					saveFileDialog1.FileName += ".jpg";
					break;
				case 3:
					imgFormat = ImageFormat.Tiff;
					saveFileDialog1.FileName += ".tiff";
					break;
				default:
					imgFormat = ImageFormat.Bmp;
					break;
			}
			
			Cursor ptr = Cursor.Current;
			// Repaints the form and pumps pending messages before showing the wait cursor, so the
			// dialog area is redrawn first.
			this.Invalidate(true);
			Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;
			
			//get data from cores..
			Point Pupleft = new Point(0, 0);
			Array arrayDataPtr = null ;
			Message = sReadingImagePleasWait; 
			Size szFetch;
			// A region whose top-left corner is exactly (0, 0) takes the whole-view path and uses
			// DstArea as its size.
			if (ptUpLeft != Pupleft)
			{
				FindBoundingRect(ref ptUpLeft, ref ptBottomRight);
				szFetch = new Size(ptBottomRight.X - ptUpLeft.X, ptBottomRight.Y - ptUpLeft.Y);
			}
			else
				szFetch = DstArea;
			Point ptSrcU = PtDstToPtSrc(ptUpLeft);
			Point ptSrcB = PtDstToPtSrc(ptBottomRight);
			// The clamped bottom-right corner is used only in the status message below.
			if (ptSrcB.X > m_BuffSize.Width)
				ptSrcB.X = m_BuffSize.Width;
			if (ptSrcB.Y > m_BuffSize.Height)
				ptSrcB.Y = m_BuffSize.Height;

			// Same round-up as LoadImageData, then the source size is capped at the buffer and its
			// width rounded down to a multiple of 4 for the 8 bpp stride.
			if (Zoom < 0)
			{
				szFetch.Width += -Zoom;
				szFetch.Height += -Zoom;
			}
			Size szReg = SzDstToSzSrc(szFetch);
			if (szReg.Width > m_BuffSize.Width)
				szReg.Width = m_BuffSize.Width;
			if (szReg.Height > m_BuffSize.Height)
				szReg.Height = m_BuffSize.Height;
			szReg.Width &= ~3;
			Message = System.String.Format(sFetchingDataPleasWait, ptSrcU.X, ptSrcU.Y, ptSrcB.X, ptSrcB.Y);
			// A zoom argument of 0 is passed, so the bitmap below has szReg source dimensions
			// (1:1); a false return or a null array ends the save.
			if (!svc.GetImageBufferWindow(ptSrcU.X, ptSrcU.Y, szReg.Width, szReg.Height, 0, out arrayDataPtr) || arrayDataPtr == null)
			{
				Message = sImageReadErrorMsg;
				return;
			}

			
			Rectangle r = new Rectangle(0, 0, szReg.Width, szReg.Height) ;
			Bitmap newBMP = new Bitmap(r.Width, r.Height, PixelFormat.Format8bppIndexed);
			ColorPalette cp = newBMP.Palette;
			for (int j=0; j < cp.Entries.Length; j++)
				cp.Entries[j] = Color.FromArgb(255, j, j, j);
			newBMP.Palette = cp;
			BitmapData bd = newBMP.LockBits(r, ImageLockMode.WriteOnly, newBMP.PixelFormat);
			// On a copy failure the bits are unlocked and the bitmap disposed before returning, so
			// the locked bitmap is released.
			try
			{
				Marshal.Copy((byte[])(arrayDataPtr), 0, bd.Scan0, arrayDataPtr.Length);
				newBMP.UnlockBits(bd);
				Message = sImageReadOKMsg;
			}
			catch(SystemException ex)
			{
				Message = System.String.Format(sImageCopyErrorMsg, ex.Message, r.Width, r.Height);
				newBMP.UnlockBits(bd);
				newBMP.Dispose();
				MessageBox.Show(Message);
				return;
			}
			Message = sWritingImagePleasWait;
			try
			{
				// Writes in the format chosen from the filter index; failures are reported in a
				// message box and in the status bar.
				newBMP.Save(saveFileDialog1.FileName, imgFormat);
				Message = "Done.";
			}
			catch(SystemException e)
			{
				MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Message = sImageWriteErrorMsg;
			}
			newBMP.Dispose();
			Cursor.Current = ptr;
		}
		

		#endregion
		////////////////////////////////////////////////////////
		//Misc. operations

		private void m_toolbar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons are told apart by reference. The partial save and the histogram take the
			// drag corners minus ImgLeft, turning panel coordinates into coordinates on the drawn
			// bitmap.
			if (e.Button == toolBarButtonZoomIn)
			{
				ZoomIn();
				LoadImageData(DstArea, Zoom);
				panel.Invalidate();
			}
			else if (e.Button == toolBarButtonZoomPan)
			{
				ZoomPan();
				LoadImageData(DstArea, Zoom);
				panel.Invalidate();
			}
			else if (e.Button == toolBarButtonZoomOut)
			{
				ZoomOut();
				LoadImageData(DstArea, Zoom);
				panel.Invalidate();
			}
			else if (e.Button == toolBarButtonSaveImage)
				SaveImage();
			else if (e.Button == toolBarButtonSavePartialImage)
				SaveImage(ptBeginDrag - new Size(ImgLeft, 0), ptEndDrag - new Size(ImgLeft, 0));
			else if (e.Button == toolBarButtonComputeHistograms)
			{
				Point ptUpLeft = PtDstToPtSrc(new Point(System.Math.Min(ptBeginDrag.X, ptEndDrag.X) - ImgLeft, System.Math.Min(ptBeginDrag.Y, ptEndDrag.Y)));
				Array ArrayOfLevels;
				// The drag extent is counted inclusively (+1) in display pixels and converted to
				// source pixels; the returned levels fill a Histograms dialog shown modally over
				// this form.
				svc.GetImageWindowHistogram(ptUpLeft.X, ptUpLeft.Y, iDstToiSrc(Math.Abs(ptBeginDrag.X - ptEndDrag.X) + 1), iDstToiSrc(Math.Abs(ptBeginDrag.Y - ptEndDrag.Y) + 1), out ArrayOfLevels);
				Histograms HG = new Histograms(ArrayOfLevels);
				HG.TopMost = true;
				HG.ShowDialog(this);
			}
		}

		private void ImageView_panel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The caption shows magnification:reduction, so Zoom = -2 gives [3:1] and Zoom = 4
			// gives [1:5].
			this.Text = System.String.Format(sCaptionMsg, (Zoom < 0 ? 1 - Zoom : 1), (Zoom >= 0 ? Zoom + 1 : 1));
			Rectangle r = panel.ClientRectangle;
			Brush backColorBrush = new SolidBrush(panel.BackColor);
			// Paints only the margins left and right of the centred bitmap and the strip below it,
			// so the bitmap area is not cleared first; the panel type's name suggests this is to
			// avoid flicker.
			int iHCenterX = (r.Width - m_Bmp.Width) / 2;
			if (r.Width > m_Bmp.Width)
			{
				e.Graphics.FillRectangle(backColorBrush, 0, 0, iHCenterX, Math.Max(m_Bmp.Height, r.Height));
				e.Graphics.FillRectangle(backColorBrush, iHCenterX + m_Bmp.Width, 0, r.Width - (iHCenterX + m_Bmp.Width), Math.Max(m_Bmp.Height, r.Height));
			}
			if (r.Height > m_Bmp.Height)
				e.Graphics.FillRectangle(backColorBrush, 0, m_Bmp.Height, r.Width, r.Height - m_Bmp.Height);
			// When the bitmap is wider than the panel it is drawn from x = 0 instead of a negative
			// offset.
			e.Graphics.DrawImageUnscaled(m_Bmp, iHCenterX > 0 ? iHCenterX : 0, 0);
			if (SelectionRectangleActive)
				e.Graphics.DrawRectangle(SelectionPen, selectionRectangle);
			backColorBrush.Dispose();
		}

		#region [Properties]
		public string Message
		{
			get { return m_statusBar.Text; }
			set { m_statusBar.Text = value; }
		}
		
		/// <summary>
		/// Set after a selection completes and cleared by zoom, scroll and mouse-down, so the
		/// selection size stays in the status bar until the view or selection changes.
		/// </summary>
		bool bIsStickyMessage = false;

		public string Caption
		{
			set { Text = value; }
		}

		#endregion

		private void ScrollVertical_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// The scrollbar value is in source pixels; the difference is turned into panel pixels
			// so that ScrollY, which converts back, moves by about that amount: at 1:4, 100
			// becomes 25 and then 100 again.
			ScrollY(iSrcToiDst(ScrollVertical.Value - PtSrc0.Y));
			LoadImageData(DstArea, Zoom);
			panel.Invalidate();
		}

		private void ScrollHorizontal_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			ScrollX(iSrcToiDst(ScrollHorizontal.Value - PtSrc0.X));
			LoadImageData(DstArea, Zoom);
			panel.Invalidate() ;
		}
	}
}
