/*
 * Draws a clickable text link on a FileTranferBox control and tracks whether it is hovered,
 * pressed or visible. Each state setter repaints only the link's rectangle on the owning control,
 * while the caption and colour setters repaint the whole control. Paint centres the caption in the
 * rectangle, in the colour for the current state. The owning item places the link by setting
 * Rectangle before painting and calls HitTest on mouse events, so hit testing follows the last
 * painted layout.
 */
using System;
using System.Drawing;
using System.ComponentModel;


namespace CALVADOR.FileTranferBox {
    /// <summary>
    /// 由鼠标控制的链接
    /// </summary>
    public class FileLinkButton: FileObject {
        private bool mouseDown=false;
        private bool mouseHover=false;
        private bool visible=false;
        private string caption="filelinkbutton";
        private Color normalColor=Color.Blue;
        private Color hoverColor=Color.Red;
        /// <summary>
        /// Owning control; every setter calls Invalidate on it, so it has to be set before any
        /// property changes, which both constructors do.
        /// </summary>
        private FileTranferBox _parent;
        #region 成员
        [Category("LinkButton")]
        public bool Visible {
            get { return visible; }
            set {
                if (visible != value) {
                    visible = value;
                    _parent.Invalidate(this.Rectangle);
                }
            }
        }
        /// <summary>
        /// 设置或获取链接是否位鼠标按下的状态
        /// </summary>
        [Category("LinkButton")]
        [Browsable(false)]
        public bool MouseDown {
            get { return mouseDown; }
            set {
                if (mouseDown != value) {
                    mouseDown = value;
                    _parent.Invalidate(this.Rectangle);
                }
            }
        }
        /// <summary>
        /// 设置或者获取链接是否处于鼠标经过状态
        /// </summary>
        [Category("LinkButton")]
        [Browsable(false)]
        public bool MouseHover {
            get { return mouseHover; }
            set {
                if (mouseHover != value) {
                    mouseHover = value;
                    _parent.Invalidate(this.Rectangle);
                }
            }
        }        
        /// <summary>
        /// 设置或者获取链接的标题信息
        /// </summary>
        [Category("LinkButton")]
        public string Caption {
            get { return caption; }
            set {
                if (value != caption) {
                    caption = value;
                    _parent.Invalidate();
                }
            }
        }
        /// <summary>
        /// 设置或者获取该链接是一般情况下的颜色
        /// </summary>
        [Category("LinkButton")]
        public Color NormalColor {
            get { return normalColor; }
            set {
                if (value != normalColor) {
                    normalColor = value;
                    _parent.Invalidate();
                }
            }
        }
        /// <summary>
        /// 设置或者获取链接处于鼠标经过状态下的颜色
        /// </summary>
        [Category("LinkButton")]
        public Color HoverColor {
            get { return hoverColor; }
            set {
                if (value != hoverColor) {
                    hoverColor = value;
                    _parent.Invalidate();
                }
            }
        }
        #endregion
        #region 公开的构造函数
        public FileLinkButton(FileTranferBox box)
            :base() {
            this._parent = box;
        }
        public FileLinkButton(FileTranferBox box,Rectangle rect, string tip)
            : base(rect, tip) {
            this._parent = box;
        }
        #endregion
        #region 公开函数
        /// <summary>
        /// Draws nothing when the caption is null or empty or when the link is hidden.
        /// </summary>
        public void Paint(Graphics g) {
            Color fontColor=Color.Empty;
            Rectangle measureRect = this.Rectangle;
            //绘制链接
            if (caption != null && caption.Length > 0 && visible) {
                //绘制链接名称
                if (mouseHover) {
                    fontColor = HoverColor;
                } else {
                    fontColor = NormalColor;
                }
                // A pressed link is drawn one pixel right and down for a single paint; the flag is
                // cleared here without a repaint request, so a later paint draws the link back in
                // place.
                if (mouseDown) {
                    mouseDown = false;
                    measureRect.Offset(1, 1);
                }
                // Centres the measured text in the rectangle: a 50 by 20 rectangle at (100, 40)
                // with text measuring 30 by 12 draws the text at (110, 44).
                SizeF strSize = g.MeasureString(caption, _parent.Font);
                RectangleF realRect = new RectangleF(new Point(0, 0), strSize);
                realRect.X = (measureRect.Width - strSize.Width) / 2+measureRect.X;
                realRect.Y = (measureRect.Height - strSize.Height) / 2+measureRect.Y;
                g.DrawString(caption, _parent.Font, new SolidBrush(fontColor), realRect);
            }
        }
        /// <summary>
        /// True when the point lies in the current Rectangle; visibility is not checked here, so
        /// callers test Visible themselves.
        /// </summary>
        public bool HitTest(int x, int y) {
            if (Rectangle.Contains(x, y)) {
                return true;
            }
            return false;
        }
        #endregion
    }
}
