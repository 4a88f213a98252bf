/*
 * Holds one rectangle that places an item on the control and exposes its position, size and edges
 * as separate properties. Each property reads or writes the single _rectangle field. Because
 * Rectangle is a struct, setters such as Width change that field in place.
 */
using System;
using System.Drawing;

namespace CALVADOR.FileTranferBox
{
	using System.Xml.Serialization;
	using System.ComponentModel ;


	/// <summary>
	/// FileObject 的摘要说明。
	/// </summary>
	[Serializable]
	public class FileObject
	{
		/// <summary>
		/// Location is the only rectangle member not marked XmlIgnore, so XML serialization writes
		/// the position but not the size.
		/// </summary>
		[Browsable(false)]
		public Point Location
		{
			get
			{
				return _rectangle.Location ;
			}
			set
			{
				_rectangle.Location = value ;
			}
		}

		private Rectangle _rectangle;

		private	string	toolTip			;
		/// <summary>
		/// Starts with an empty tooltip and a zero-sized rectangle at the origin.
		/// </summary>
		public FileObject()
		{
			toolTip = "" ;
			_rectangle = new Rectangle(0,0,0,0);
		}

		public FileObject(Rectangle rect,string tip)
		{
			toolTip = tip ;
			// Builds the rectangle from rect's location and size.
			_rectangle = new Rectangle(rect.Location,rect.Size);
		}
		[XmlIgnore]
		[Browsable(false)]
		public Rectangle Rectangle 
		{
			get { return _rectangle;}
			set { _rectangle = value;}
		}
		[Browsable(false),XmlIgnore]

		public int Width
		{
			get { return _rectangle.Width;}
			set { _rectangle.Width  = value;}
		}
		[Browsable(false)]
		[XmlIgnore]
		public int Height
		{
			get { return _rectangle.Height; }
			set { _rectangle.Height = value;}
		}
		[XmlIgnore]
		[Browsable(false)]
		public int X
		{
			get { return _rectangle.X;}
			set { _rectangle.X = value;}
		}
		[XmlIgnore]
		[Browsable(false)]
		public int Y
		{
			get { return _rectangle.Y;}
			set { _rectangle.Y = value;}
		}
		/// <summary>
		/// Left, Top, Right and Bottom are read-only. Right is X + Width and Bottom is Y + Height,
		/// so a 10-wide rectangle at X 5 has Right 15.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public int Left
		{
			get { return _rectangle.Left;}
		}
		[XmlIgnore]
		[Browsable(false)]
		public int Top
		{
			get { return _rectangle.Top;}
		}
		[Browsable(false)]
		[XmlIgnore]
		public int Right
		{
			get { return _rectangle.Right;}
		}
		
		[Browsable(false)]
		[XmlIgnore]
		public int Bottom
		{
			get { return _rectangle.Bottom;}
		}
		[Browsable(false)]
		[XmlIgnore]
		public Size Size
		{
			get { return _rectangle.Size ; }
			set { _rectangle.Size = value ; }
		}

	}
}
