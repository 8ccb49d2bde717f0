/*
 * Shows an MDI child window with an 8-bit indexed grayscale image inside a scrolling panel,
 * drawing overlay lines and markers on top. SetImage either adopts a bitmap or copies raw bytes
 * into one it creates, then shrinks the window to fit the image and repaints. panel1_Paint draws
 * the image and the overlay taken from the array given to setConvPositions. The scroll handlers
 * track the current offsets, which StoreConfig writes and LoadConfig reads back under keys
 * prefixed by the instance name.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SELLANEX
{
	public class View : MDIChildWndClass
	{
		#region Constants
		const int MarkerSizePixels = 10;
		#endregion

		#region members
		// images	- black and white
		private Bitmap		bmpImage = null;
		/// <summary>
		/// MakeGrayScale builds this grayscale palette once and reuses it for every later bitmap;
		/// bIsPaletteSet marks that it exists.
		/// </summary>
		private ColorPalette	bmpPalette;
		private bool bIsPaletteSet = false;
		private Pen			redPen, greenPen, bluePen;
		private Brush		blueBrush;
		/// <summary>
		/// The overlay layout is eight ints (column and row trigger limits, then the scan and
		/// conveyor rising and falling edges), followed by x, y marker pairs that end with a
		/// negative x.
		/// </summary>
		private int[]	m_ConvPositions;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.StatusBarPanel sbPanel1;
		private ScrollablePanel panel2;
		private FlickerFreePanel panel1;
		private System.ComponentModel.Container components = null;
		private int m_iYScrollPos;
		private int m_iXScrollPos;

		public void setConvPositions(int[] ConvPositions)
		{
			// The existing array is reused when the length matches, and the caller's values are
			// copied into it rather than kept by reference.
			if(m_ConvPositions == null)
			{
				m_ConvPositions = new int[ConvPositions.Length];
			}
			else if(m_ConvPositions.Length != ConvPositions.Length)
			{
				m_ConvPositions = new int[ConvPositions.Length];
			}
			ConvPositions.CopyTo(m_ConvPositions, 0);
		}

		private Rectangle drawnRect = new Rectangle(0,0,0,0);
		#endregion // Class Members
		#region Construction
		public View(Form fParent, Settings setts, string InstanceName, int iWidth, int iHeight)
			: base(fParent, setts, InstanceName)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			redPen = new Pen(Color.Red);
			greenPen = new Pen(Color.GreenYellow);
			bluePen = new Pen(Color.Blue);
			blueBrush=new SolidBrush(Color.Blue);
		}
		#endregion
		#region Destruction
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				redPen.Dispose();
				greenPen.Dispose();
				bluePen.Dispose();
				blueBrush.Dispose();
				if(bmpImage != null)
					bmpImage.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
		#region load & Store Settings
		/// <summary>
		/// Loading settings from the XML file
		/// </summary>
		public override bool LoadConfig(Settings s)
		{
			bool bReturn=true;
			bReturn=base.LoadConfig(s);
			Setting st=null;
			try
			{
				// A missing key shows up as ArgumentOutOfRangeException from Item. The key is then
				// added with 0 and the result becomes false.
				st=s.Item(m_InstName+".YScrollPos");
				
			}
			catch (ArgumentOutOfRangeException)
			{
				m_iYScrollPos=0;
				s.Add(m_InstName+".YScrollPos",m_iYScrollPos);
				st=s.Item(m_InstName+".YScrollPos");
				bReturn=false;
			}
			m_iYScrollPos=st.iValue;
			try
			{
				st=s.Item(m_InstName+".XScrollPos");
				
			}
			catch (ArgumentOutOfRangeException)
			{
				m_iXScrollPos=0;
				s.Add(m_InstName+".XScrollPos",m_iXScrollPos);
				st=s.Item(m_InstName+".XScrollPos");
				bReturn=false;
			}
			m_iXScrollPos=st.iValue;
			// AutoScrollPosition reads back negative offsets but is set with positive ones, hence
			// Math.Abs. Starting from (0,0) with a stored X of 30 and Y of 50, the panel is set to
			// (30,50).
			Point pViewScroll=panel2.AutoScrollPosition;
			pViewScroll.X=Math.Abs(pViewScroll.X)+m_iXScrollPos;
			pViewScroll.Y=Math.Abs(pViewScroll.Y)+m_iYScrollPos;
			panel2.AutoScrollPosition=pViewScroll;

			return bReturn;
		}
		/// <summary>
		/// Storing the PictureView settings on the slave window into the XML file
		/// </summary>
		public override bool StoreConfig(Settings s)
		{
			bool bReturn=true;
			//YSCROLLPOS
			try 
			{
				// Update throws for a key that does not exist yet; the key is then added and false
				// is returned.
				s.Update(m_InstName+".YScrollPos",Math.Abs(m_iYScrollPos));
			}
			catch(ArgumentOutOfRangeException)
			{
				s.Add(m_InstName+".YScrollPos",Math.Abs(m_iYScrollPos));
				bReturn=false;
			}
			//XSCROLLPOS
			try 
			{
				s.Update(m_InstName+".XScrollPos",Math.Abs(m_iXScrollPos));
			}
			catch(ArgumentOutOfRangeException)
			{
				s.Add(m_InstName+".XScrollPos",Math.Abs(m_iXScrollPos));
				bReturn=false;
			}
			// base.StoreConfig comes first in the && expression, so it runs even when a key had to
			// be added.
			bReturn=base.StoreConfig(s) && bReturn;
			return bReturn;
		}
		#endregion
		#region designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.sbPanel1 = new System.Windows.Forms.StatusBarPanel();
			this.panel2 = new ScrollablePanel();
			this.panel1 = new FlickerFreePanel();
			((System.ComponentModel.ISupportInitialize)(this.sbPanel1)).BeginInit();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 344);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.sbPanel1});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(544, 22);
			this.statusBar.SizingGrip = false;
			this.statusBar.TabIndex = 0;
			this.statusBar.Visible = false;
			// 
			// sbPanel1
			// 
			this.sbPanel1.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.sbPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.sbPanel1.Width = 10;
			// 
			// panel2
			// 
			this.panel2.AutoScroll = true;
			this.panel2.Controls.Add(this.panel1);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(544, 344);
			this.panel2.TabIndex = 2;
			this.panel2.HorzScrollValueChanged += new System.Windows.Forms.ScrollEventHandler(this.panel2_HorzScrollValueChanged);
			this.panel2.VertScrollValueChanged += new System.Windows.Forms.ScrollEventHandler(this.panel2_VertScrollValueChanged);
			// 
			// panel1
			// 
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(572, 312);
			this.panel1.TabIndex = 2;
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// View
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(544, 366);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.statusBar);
			this.MaximizeBox = false;
			this.Name = "View";
			this.Text = "View";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.View_Closing);
			((System.ComponentModel.ISupportInitialize)(this.sbPanel1)).EndInit();
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region public functions
		// merely set the palette to a grey scale (should work with any palette size)
		public static void MakeGrayScale(View v)
		{ 
			// Entry i becomes opaque gray (i, i, i), so in a 256-entry palette entry 0 is black,
			// 128 is mid gray and 255 is white.
			if(v.bIsPaletteSet==false) 
			{
				ColorPalette	pal;
				pal = v.bmpImage.Palette;
				for(int i = 0; i < pal.Entries.Length; ++i) 
				{
					pal.Entries[i]= Color.FromArgb((byte)(255), (byte)(i), (byte)(i), (byte)(i));
				}
				v.bmpPalette=pal;
				v.bIsPaletteSet=true;
			}
			// Bitmap.Palette hands out a copy, so the palette only takes effect when it is
			// assigned back; this assignment runs on every call.
			v.bmpImage.Palette=v.bmpPalette;
		}

		public void SetImage(Bitmap img)
		{
			// The view itself is locked: the bitmap may be null, and it is replaced here.
			lock(this)
			{
				bmpImage = img;
				MakeGrayScale(this);
			}
			panel1.Invalidate();
		}

		public void SetImage(int iWidth, int iHeight, System.Array pixelData)
		{
			// Lines to ensure Bitmap is correct Size
			if(bmpImage == null)
			{
				// A new bitmap is made only when none exists or the size changes, so frames of the
				// same size reuse it.
				bmpImage = new Bitmap(iWidth, iHeight, PixelFormat.Format8bppIndexed);
				drawnRect.X = drawnRect.Y = 0;
				drawnRect.Width = iWidth;
				drawnRect.Height = iHeight ;
				MakeGrayScale(this);
			}
			else if(iWidth != bmpImage.Width || iHeight != bmpImage.Height)
			{
				bmpImage.Dispose(); // Clean up resources, release memory
				bmpImage = new Bitmap(iWidth, iHeight,PixelFormat.Format8bppIndexed);	
				// reset the drawing rectangle for OnPaint()
				drawnRect.X = drawnRect.Y = 0;
				drawnRect.Width = iWidth;
				drawnRect.Height = iHeight ;
				MakeGrayScale(this);
			}
			BitmapData bmpData= bmpImage.LockBits(drawnRect,ImageLockMode.WriteOnly, bmpImage.PixelFormat);
			// copy the pixel data into the bitmapdata object
			Marshal.Copy((Byte [])pixelData, 0, bmpData.Scan0, pixelData.Length);
			bmpImage.UnlockBits(bmpData);
			if(panel1.Width != bmpImage.Width || panel1.Height != bmpImage.Height)
			{
				panel1.Width=bmpImage.Width;
				panel1.Height=bmpImage.Height;
			}

			// If panel2's client area is larger than the image, the window shrinks by the
			// difference. A 544-pixel-wide client with a 400-pixel image loses 144 pixels, and the
			// status bar panel is then set to the new client width.
			int extraWidth=panel2.ClientRectangle.Width-panel1.Width;
			int extraHeight=panel2.ClientRectangle.Height-panel1.Height;
			if(panel2.ClientRectangle.Width>panel1.Width)
			{
				this.Width=this.Width - extraWidth;
				this.statusBar.Panels[0].Width=this.ClientRectangle.Width;
			}
			if(panel2.ClientRectangle.Height>panel1.Height)
			{
				this.Height=this.Height - extraHeight;
			}
			panel2.ScrollToNewPosition(new Point(this.m_iXScrollPos, this.m_iYScrollPos));
			panel1.Invalidate();
		}
		public void Clear()
		{
			if(this.bmpImage != null)
				this.bmpImage.Dispose();
			// With both the bitmap and the overlay gone, the next paint fills the area with blue
			// and draws no overlay.
			this.bmpImage = null;
			this.m_ConvPositions = null;
			panel1.Invalidate();

		}
		public string StatusBarText
		{
			set
			{
				statusBar.Panels[0].Text = value;

				// An empty string hides the bar; a null value throws at Length.
				statusBar.Visible = (value.Length > 0);
			}
		}
		#endregion

		#region event handler
		private void View_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SELLANEXMain m_parent = (SELLANEXMain)MdiParent;
			if(this == m_parent.m_SlSymbolView)
			{
				m_parent.menuWindowsSlSymbolView.Checked = m_parent.btnSlaveSymbol.Pushed = false;
			}
			else
			{
				// Any View other than the parent's symbol view is treated as the conveyor view.
				m_parent.menuWindowsSlConveyorView.Checked = m_parent.btnSlaveConveyor.Pushed = false;
			}
			// Closing is cancelled so the window stays alive to be hidden.
			e.Cancel = true;
		}

		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if(bmpImage != null)
			{
				e.Graphics.DrawImageUnscaled(bmpImage, 0, 0);
			}
			else
			{
				using(Region r = new Region(ClientRectangle))
					e.Graphics.FillRegion(blueBrush, r);
			}
			if(this.m_ConvPositions != null)
			{
				int xPos, yPos;
				int index=0;
				int minColTrigPoint = m_ConvPositions[index++];
				int maxColTrigPoint = m_ConvPositions[index++];
				int minRowTrigPoint = m_ConvPositions[index++];
				int maxRowTrigPoint = m_ConvPositions[index++];
				int scanEdgeRising = m_ConvPositions[index++];
				int scanEdgeFalling = m_ConvPositions[index++];
				int convEdgeRising = m_ConvPositions[index++];
				int convEdgeFalling = m_ConvPositions[index++];

				// A zero falling edge means that pair of edge lines is skipped. The vertical lines
				// span from the minimum to the maximum row trigger.
				if(scanEdgeFalling != 0)
				{
					e.Graphics.DrawLine(greenPen, scanEdgeRising, minRowTrigPoint, scanEdgeRising, maxRowTrigPoint);
					e.Graphics.DrawLine(redPen, scanEdgeFalling, minRowTrigPoint, scanEdgeFalling, maxRowTrigPoint);
				}
				if(convEdgeFalling != 0)
				{
					e.Graphics.DrawLine(bluePen, convEdgeRising, minRowTrigPoint, convEdgeRising, maxRowTrigPoint);
					e.Graphics.DrawLine(bluePen, convEdgeFalling, minRowTrigPoint, convEdgeFalling, maxRowTrigPoint);
				}

				// is a horizontal line spanning the entire image
				e.Graphics.DrawLine(greenPen, 0, minRowTrigPoint, ClientRectangle.Width - 1, minRowTrigPoint);
				e.Graphics.DrawLine(redPen, 0, maxRowTrigPoint, ClientRectangle.Width - 1, maxRowTrigPoint);
								
				xPos=m_ConvPositions[index++];
				// Each x, y pair gives a blue 10-pixel circle centred on that point, so (100, 40)
				// fills the box starting at (95, 35). Without a negative x at the end, the loop
				// reads past the array and throws IndexOutOfRangeException.
				while(xPos >= 0)
				{
					yPos=m_ConvPositions[index++];

					e.Graphics.FillEllipse(blueBrush, xPos - MarkerSizePixels/2, yPos - MarkerSizePixels/2,
						MarkerSizePixels, MarkerSizePixels);

					xPos=m_ConvPositions[index++];
				}
			}
		}

		private void panel2_VertScrollValueChanged(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			this.m_iYScrollPos=Math.Abs(panel2.AutoScrollPosition.Y);
		}

		private void panel2_HorzScrollValueChanged(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			this.m_iXScrollPos=Math.Abs(panel2.AutoScrollPosition.X);
		}
		#endregion
	}
}
