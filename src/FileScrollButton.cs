/*
 * Represents a scroll arrow button that keeps its rectangle from FileObject. It holds enabled,
 * pressed and hover flags, two colours and a direction, all set through plain properties. Paint
 * draws the button as a triangle outline inside its rectangle, using only the enabled flag and the
 * direction.
 */
namespace CALVADOR.FileTranferBox
{
	using System.Drawing;
	using System.ComponentModel ;

	/// <summary>
	/// FileScrollButton 的摘要说明。
	/// </summary>
	public class FileScrollButton:FileObject
	{
		/// <summary>
		/// Defaults to false, so the arrow is drawn in gray until Enable is set to true.
		/// </summary>
		private bool _enable ;
		[Browsable(false)]
		public bool Enable
		{
			get { return _enable;}
			set { _enable = value ;}
		}

		private bool _mouseDown;
		[Browsable(false)]
		public bool MouseDown
		{
			get { return _mouseDown; }
			set { _mouseDown = value; }
		}

		private bool _mouseOver;
		[Browsable(false)]
		public bool MouseOver
		{
			get { return _mouseOver; }
			set { _mouseOver = value; }
		}
		
		private Color _normalColor;
		public Color NormalColor
		{
			get { return _normalColor; }
			set { _normalColor = value; }
		}
		
		private Color _hoverColor;
		public Color HoverColor
		{
			get { return _hoverColor; }
			set { _hoverColor = value; }
		}

		private ScrollDirection _direction;
		public ScrollDirection Direction
		{
			get { return _direction; }
			set { _direction = value; }
		}

		private bool _visible = true;
		public FileScrollButton(ScrollDirection direction):base()
		{
			_direction = direction;
		}


		public FileScrollButton(ScrollDirection direction,Rectangle rect):base(rect,"")
		{
			_direction = direction;
		}

		public FileScrollButton(ScrollDirection direction,Rectangle rect,string tips):base(rect,tips)
		{
			_direction = direction; 
		}

		/// <summary>
		/// Draws nothing when the button's rectangle does not meet the clip area.
		/// </summary>
		public void Paint(Graphics g, Rectangle clipRectangle, bool enable)
		{
			Pen pen = null;
			Rectangle rect = Rectangle.Empty ;

			if(this.Rectangle.IntersectsWith(clipRectangle))
			{
				// The pen is black only when both this button's flag and the caller's enable
				// argument are true; otherwise it is gray.
				pen = (_enable && enable) ? Pens.Black : SystemPens.GrayText;

				rect = this.Rectangle;
				// Shrinks the rectangle by a quarter on every side. For example, 20x20 at (0,0)
				// becomes 10x10 at (5,5), which gives a middle of 10.
				rect.Inflate(-rect.Width / 4, -rect.Height / 4);
				int middle = rect.X + rect.Width / 2;

				// UP puts the apex at the top centre. Any other direction puts it at the bottom
				// centre.
				if(_direction == ScrollDirection.UP)
				{
					g.DrawPolygon(pen, new Point[] { new Point(middle, rect.Top), new Point(rect.Left, rect.Bottom), new Point(rect.Right, rect.Bottom) });
				}
				else
				{
					g.DrawPolygon(pen, new Point[] { new Point(rect.Left, rect.Top), new Point(rect.Right, rect.Top), new Point(middle, rect.Bottom) });
				}
			}
		}
	}
}
