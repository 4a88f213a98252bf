/*
 * A user control that stacks transfer items vertically and shows a scroll bar when they do not
 * fit. AddItem gets an icon for the file's extension, builds an item, subscribes to its finish
 * event and lays the items out again. A finished item, or one passed to RemoveItem, is detached
 * and the layout is rebuilt. DoLayout gives each item its rectangle from the top and sets up the
 * scroll bar. Scrolling then shifts every stored rectangle by the scroll delta. Painting fills the
 * clip area with white before the base Paint runs.
 */
namespace CALVADOR.FileTranferBox
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// FileTranferBox 的摘要说明。
	/// </summary>
	public class FileTranferBox : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Items are kept in insertion order; that order is the top-to-bottom layout order used by
		/// DoLayout.
		/// </summary>
		private TransferItemCollection _itemCollections = null;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.Windows.Forms.VScrollBar fileVScrollBar = null;
		private Color startColor = Color.White;
		private Color endColor = Color.Blue;
		private bool showPercent = true;
		private Color normalFontColor  = Control.DefaultForeColor;
		private Color hoverFontColor = Color.Red;
		private bool showGradient = true;
		private int itemHeight = 100;
		private int itemSpace = 4;
		private byte darken = 255;
		private int min = 0;
		private int max = 100 ;
		/// <summary>
		/// Holds one 32x32 image per extension key. The size is set in InitializeComponent.
		/// </summary>
		ImageList imageList = new System.Windows.Forms.ImageList();

		public	FileTranferBox()
		{

			_itemCollections = new TransferItemCollection();

			InitializeComponent();

			// Subscribes after InitializeComponent because that is where fileVScrollBar is
			// created.
			fileVScrollBar.Scroll += new ScrollEventHandler(fileVScrollBar_Scroll);
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.fileVScrollBar = new System.Windows.Forms.VScrollBar();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(32, 32);
			// 
			// fileVScrollBar
			// 
			this.fileVScrollBar.Location = new System.Drawing.Point(127, 0);
			this.fileVScrollBar.Name = "vScrollBar1";
			this.fileVScrollBar.Size = new System.Drawing.Size(23, 150);
			this.fileVScrollBar.TabIndex = 0;
			this.fileVScrollBar.Visible = false;
			// 
			// FileTranferBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.fileVScrollBar);
			this.Name = "FileTranferBox";
			this.DoubleBuffered = true;
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Reading an index out of range returns null, and setting one is silently ignored.
		/// </summary>
		public	FileTranferItem this[int index]
		{
			get
			{
				if(index >= 0 && index < _itemCollections.Count) 
				{
					return(_itemCollections[index]);
				}
				else 
				{
					return(null);
				}
			}
			set
			{
				if(index >= 0 && index < _itemCollections.Count) 
				{
					_itemCollections[index] = value;
				}
			}
		}

		[Category("TransferBox")]
		public int ItemHeight
		{
			get
			{

				return itemHeight;
			}
			set
			{
				if(value == this.itemHeight)
				{
					return ;
				}
				// Values of 100 or less are ignored, so the height can only be raised above the
				// default. The new height only repaints; the stored rectangles keep their old
				// height until DoLayout runs again.
				if(value <= 100)
				{
					return ;
				}

				this.itemHeight = value;

				this.Invalidate();
			}
		}

		[Category("TransferBox")]
		public int ItemSpace
		{
			get
			{
				return itemSpace;
			}
			set
			{
				if(value == itemSpace)
				{
					return ;
				}
				// Only repaints. Item positions change at the next DoLayout.
				itemSpace = value;

				this.Invalidate();
			}
		}

		[Category("TransferBox")]
		public bool ShowGradient
		{
			get
			{
				return showGradient;
			}
			set
			{
				if(value == showGradient)
				{
					return ;
				}

				showGradient = value;
				this.Invalidate();
			}
		}
		[Category("TransferBox")]
		public int Min
		{
			get
			{
				return min;
			}
			set
			{
				// Min and Max are stored without checks and without a repaint.
				min = value;
			}
		}

		[Category("TransferBox")]
		public int Max
		{
			get
			{
				return  max;
			}
			set
			{
				max = value;
			}
		}

		[Category("TransferBox")]
		public	Byte	Darken
		{
			get
			{
				return darken;
			}
			set
			{
				if(value == this.darken)
				{
					return ;
				}
				this.darken = value;
				this.Invalidate();
			}
		}

		[Category("TransferBox")]
		public bool ShowPercent
		{
			get
			{
				return showPercent;
			}
			set
			{
				if(value == showPercent)
				{
					return ;
				}

				showPercent = value;
				this.Invalidate();
			}
		}


		[Category("TransferBox")]
		public Color EndColor
		{
			get
			{
				return endColor;
			}
			set
			{
				if(value == endColor)
				{
					return ;
				}

				endColor = value;
				this.Invalidate();
			}
		}

		[Category("TransferBox")]
		public Color StartColor
		{
			get
			{
				return startColor;
			}
			set
			{
				if(value == startColor)
				{
					return ;
				}

				startColor = value;
				this.Invalidate();
			}
		}

		[Category("TransferBox")]
		public Color NormalFontColor
		{
			get
			{
				return normalFontColor;
			}
			set
			{
				if(value == normalFontColor)
				{
					return ;
				}

				normalFontColor  = value;
				this.Invalidate();
			}
		}

		[Browsable(false),Category("TransferBox")]
		public int Count
		{
			get
			{
				return _itemCollections .Count;
			}
		}

		[Category("TransferBox")]
		public Color HoverFontColor
		{
			get
			{
				return hoverFontColor;
			}
			set
			{
				if(value == hoverFontColor)
				{
					return ;
				}
				hoverFontColor = value ;
				this.Invalidate();
			}
		}


		///	<summary>
		///	对背景做适当的赋色
		///	</summary>

		private void PaintGround(PaintEventArgs e)
		{
			Brush _brush = null ;
			Graphics _g = e.Graphics ;

			_brush = new SolidBrush(Color.White);
			_g.FillRectangle(_brush,e.ClipRectangle);
			_brush.Dispose();
		}

		///	<summary>
		///	依据条目数量确定各条目的布局
		///	</summary>
		private void DoLayout()
		{
			// Adds up the item height plus the gap for every item, to compare against the client
			// height.
			int _height = 0 ;
			Rectangle rect = new Rectangle(0,0,0,0);

			for(int i = 0 ;i < _itemCollections.Count ; i++)
			{
				if(i == 0)
				{
					// With a client width of 150 and a gap of 4, the first item gets X 4 and width
					// 134. Its right edge is then 138, the left edge of the scroll bar placed
					// below.
					rect.X = this.ClientRectangle.X  + itemSpace;
					rect.Y = this.ClientRectangle.Y + itemSpace ;
					rect.Width = this.ClientRectangle.Width - itemSpace * 4 ;
					rect.Height = itemHeight;
				}
				else
				{
					// Each later item sits one gap below the previous one. With height 100 and gap
					// 4 the tops are 4, 108 and 212.
					rect.Y += itemSpace + rect.Height ;
				}

				_itemCollections[i].Rectangle = rect ;
				_height += (rect.Height + itemSpace) ;
			}

			// Three 100-high items with a gap of 4 give 312. With a client height of 150, Maximum
			// becomes 162, LargeChange 16 and SmallChange 8, and Maximum is finally 178.
			if(_height >= ClientRectangle.Height)
			{
				if(fileVScrollBar == null)
					fileVScrollBar = new VScrollBar() ;

				// The bar is three gaps wide at the right edge: 150 - 12 = 138.
				fileVScrollBar.Width = itemSpace * 3 ;
				fileVScrollBar.Height = ClientRectangle.Height ;
				fileVScrollBar.Location = new Point(ClientRectangle.Right - itemSpace * 3 ,ClientRectangle.Y)	;
				fileVScrollBar.Visible = true ;
				fileVScrollBar.Maximum = _height - ClientRectangle.Height ;
				fileVScrollBar.LargeChange = fileVScrollBar.Maximum / 10;
				fileVScrollBar.SmallChange = fileVScrollBar.Maximum / 20;
				// A WinForms scroll bar only reaches Maximum - LargeChange + 1 through user input.
				// Adding LargeChange lets the user scroll the full 162.
				fileVScrollBar.Maximum += fileVScrollBar.LargeChange ;
				fileVScrollBar.Minimum = 0 ;
				// The value is reset to 0 while DoLayout recomputes rectangles from the top, so the
				// offset and the scroll position stay in agreement.
				fileVScrollBar.Value = 0 ;
			}
			else
				fileVScrollBar.Visible = false ;

			this.Invalidate() ;
		}

		///	<summary>
		///	垂直滚动条滚动时响应
		///	</summary>

		private void fileVScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			// A positive delta means scrolling down, which moves every item up. The rectangles
			// themselves carry the scroll offset.
			int _delta = e.NewValue - e.OldValue ;
			Rectangle rect = new Rectangle(0,0,0,0);

			for(int i = 0 ; i  < _itemCollections.Count ; i++)
			{
				rect = _itemCollections[i].Rectangle;
				rect.Y-= _delta ;

				_itemCollections[i].Rectangle = rect ;
			}
			// The true argument repaints child controls as well.
			this.Invalidate(true);
		}

		public void AddItem(string fileName,long fileSize,TransferType type)
		{
			// For example, "a.txt" gives ".txt" and the key "*.txt".
			string extension = System.IO.Path.GetExtension(fileName);
			
			// One icon is kept per extension, so files sharing an extension reuse the same image.
			// The key is never empty, since an ImageList finds no image under an empty key: a
			// name without an extension uses "*".
			string key = "*" + extension;
			if(!imageList.Images.Keys.Contains(key))
				imageList.Images.Add(key,IconExtractor.Extract(extension));

			FileTranferItem _item = new FileTranferItem(fileName,fileSize,imageList.Images[key],type,this);

			// The item's events are registered and the finish handler attached before the item
			// joins the collection and the layout.
			_item.RegisterEvent();
			_item.OnFileTransferFinish +=new EventHandler(item_OnFileTransferFinish);
			_itemCollections .AddItem(_item);
			DoLayout() ;
		}

		/// <summary>
		/// 当文件传输完毕后，触发该事件
		/// </summary>

		private void item_OnFileTransferFinish(object sender,EventArgs e)
		{
			// The sender must be a FileTranferItem, or the cast throws.
			FileTranferItem _item = (FileTranferItem)sender ;

			_item.UnRegisterEvent() ;
			// RemoveItem unregisters and lays out again when the item is still in the collection,
			// so those steps repeat here.
			this.RemoveItem(_item) ;
			DoLayout() ;
		}

		public void RemoveItem(FileTranferItem item)
		{
			// Items not in the collection are ignored and no layout happens.
			if(_itemCollections.Contains(item))
			{
				item.UnRegisterEvent();
				_itemCollections.Remove(item);
				DoLayout() ;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The background is filled first, so anything drawn by base Paint handlers lands on
			// white.
			PaintGround(e);
			base.OnPaint (e);
		}
	}
}
