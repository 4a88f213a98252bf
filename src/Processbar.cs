/*
 * Draws a horizontal progress bar onto the owning FileTranferBox instead of as a child control.
 * Paint fills the whole rectangle with a gradient or solid brush, covers the part past the current
 * value with a translucent black strip, and can add a centred percentage. Both brushes are cached
 * and rebuilt only after a colour or darkness setter discards them. Setting Value raises
 * OnValueChange and then invalidates only the strip between the old and new fill edge, plus the
 * old and new percentage text, so Rectangle has to be current for those areas to fall in the right
 * place.
 */
using System;
using System.Drawing;
using System.ComponentModel;


namespace CALVADOR.FileTranferBox {
    /// <summary>
    /// 显示进度的进度条
    ///</summary> 
    public class Processbar:FileObject {
        /// <summary>
        /// Owning control; it supplies repaint requests, text measuring, the font, and the fallback
        /// colours, darkness and percentage flag.
        /// </summary>
        private FileTranferBox _parent;
        #region 成员函数
        /// <summary>
        /// 设置|获取进度条的进度值
        /// </summary>
        [Category("ProcessBar")]
        [Browsable(false)]
        public int Value {
            get { return value; }
            set {
                if (value != this.value) {
                    int oldValue = this.value;
                    this.value = value;
                    // Listeners run before the repaint areas are queued, and only when the value
                    // actually changes.
                    if (onValueChange != null)
                        onValueChange(this,EventArgs.Empty);
                    //优化显示显示方式
                    OptimizeRect(oldValue,this.value);
                }
            }
        }
        /// <summary>
        /// 是否显示百分比
        /// </summary>
        [Category("ProcessBar")]
        public bool ShowPercent {
            get { return showPercent;}
            set {
                if (value != showPercent) {
                    showPercent = value;
                    _parent.Invalidate();
                }
            }
        }
        /// <summary>
        /// 设定\获取进度条的開始颜色
        /// </summary>
        [Category("ProcessBar")]
        public Color StartColor {
            get { return startColor; }
            set {
                if (value != startColor) {
                    startColor = value;
                    // Disposing and clearing the cached brush makes the next Paint build a new one
                    // with the new colour.
                    if (backgroundBrush != null) backgroundBrush.Dispose();
                    backgroundBrush = null;
                    _parent.Invalidate();
                }
            }
        }
        [Description("当控件的值发生改变的时候引发事件")]
        public event EventHandler OnValueChange {
            add { onValueChange += value; }
            remove { onValueChange -= value; }
        }
        /// <summary>
        /// 设置\获取进度条的结束颜色
        /// </summary>
        [Category("ProcessBar")]
        public Color EndColor {
            get { return endColor; }
            set {
                if (value != endColor) {
                    endColor = value;
                    if (backgroundBrush != null) backgroundBrush.Dispose();
                    backgroundBrush = null;
                    _parent.Invalidate();
                }
            }
        }        
        /// <summary>
        /// 设置\获取进度条的控制区间的最小值
        /// </summary>
        [Category("ProcessBar")]
        public int Min {
            // Min and Max do not request a repaint. Every rate is the value divided by Max minus
            // Min, so Min only changes that divisor.
            get { return min; }
            set { min = value; }
        }
        /// <summary>
        /// 设置\获取进度条的控制区间的最大值
        /// </summary>
        [Category("ProcessBar")]
        public int Max {
            get { return max; }
            set { max = value; }
        }        
        /// <summary>
        /// 设置\获取是否显示渐变效果
        /// </summary>
        [Category("ProcessBar")]
        public bool ShowGradient {
            get { return showGradient; }
            set {
                if (value != showGradient) {
                    showGradient = value;
                    _parent.Invalidate();
                }
            }
        }
        /// <summary>
        /// 设置\获取为当前进度条渐变色的明暗度
        /// </summary>
        [Category("ProcessBar")]
        public byte Darken {
            get { return darken; }
            set {
                if (value != darken) {
                    darken = value;
                    // Discards the dark brush; Paint then rebuilds it from the box's Darken value.
                    if (darkgroundBrush != null) {
                        darkgroundBrush.Dispose();
                    }
                    darkgroundBrush = null;
                    _parent.Invalidate();
                }
            }
        }
        #endregion
        #region 绘制函数
        public Processbar(FileTranferBox box) : base() {
            this._parent = box;
        }
        public Processbar(FileTranferBox box, Rectangle rect, string tips) : base(rect, tips) {
            this._parent = box;
        }
        public void Paint(Graphics g) {
            Rectangle measureRect = Rectangle;
            //绘制底色
            Rectangle darkRect = Rectangle.Empty;
            //计算出背景色的区域
            if (backgroundBrush == null) {
                // The fill brush is chosen from the box's ShowGradient and then cached, so later
                // changes to that flag or to the box's colours show only after StartColor or
                // EndColor here discards it. Empty colours on the bar fall back to the box's
                // colours.
                if (_parent.ShowGradient)
                    backgroundBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
                        new Point(measureRect.X, measureRect.Y),
                        new Point(measureRect.Right, measureRect.Bottom),
                        (startColor.IsEmpty ? _parent.StartColor : startColor),
                        (endColor.IsEmpty ? _parent.EndColor : endColor));
                else backgroundBrush = new SolidBrush(Color.Blue);
            }
            // The dark strip's alpha comes from the box's Darken value.
            if (darkgroundBrush == null) {
                if (darken >= 0 && darken <= 255)
                    darkgroundBrush = new SolidBrush(Color.FromArgb(this._parent.Darken, Color.Black));
            }
            //用进度值，计算百分比值            
            double rate = value * 1f / (max - min);
            string strPercent = Convert.ToInt32(rate * 100).ToString() + "%";
            int darkWidth = measureRect.Width - Convert.ToInt32(measureRect.Width * rate);
            darkRect.Size = new Size(darkWidth, measureRect.Height);
            darkRect.X = Rectangle.X + Rectangle.Width - darkWidth;
            darkRect.Y = Rectangle.Y;
            //计算文字出现的位置
            SizeF stringSize = g.MeasureString(strPercent,_parent.Font);
            RectangleF percentRect = RectangleF.Empty;
            percentRect.Size = stringSize;
            // The percentage text is centred in the bar by its measured size.
            percentRect.X = measureRect.X + (measureRect.Width - stringSize.Width) / 2;
            percentRect.Y = measureRect.Y + (measureRect.Height - stringSize.Height) / 2;
            //开始绘制区域            
            g.FillRectangle(backgroundBrush, measureRect);
            g.FillRectangle(darkgroundBrush, darkRect);
            // Paint follows the box's ShowPercent, while OptimizeRect checks this bar's own
            // showPercent field.
            if (_parent.ShowPercent)
                g.DrawString(strPercent, _parent.Font,
                    new SolidBrush(_parent.ForeColor), percentRect);
        }
        #region 私有成本
        private EventHandler onValueChange=null;
        private Color startColor = Color.Empty;
        private Color endColor = Color.Empty;
        private bool showGradient = false;        
        private int value = 0;        
        private Brush backgroundBrush = null;
        private Brush darkgroundBrush = null;        
        private int min = 0;
        private int max = 100;
        private byte darken = 255;
        private bool showPercent=true;
        #endregion
        /// <summary>
        ///根据制定的值，计算进度条变化
        /// </summary>        
        private void OptimizeRect(int oldValue,int newValue) {
            //计算描绘区域
            //老进度值占全长的百分比
            float rateold = oldValue * 1f / (max - min);
            //因为是逆向的 所以得到一个开始点
            int xpos = (int)(rateold * Rectangle.Width);
            //新进度值占全长的百分比            
            float ratenew = newValue * 1f / (max - min);
            // Both positions are offsets from the bar's left edge, cut to whole pixels.
            int xposnew = (int)(ratenew * Rectangle.Width);
            //计算优化区域
            int maxXPos = Math.Max(xpos, xposnew);
            int minXPos = Math.Min(xpos, xposnew);
            // The strip lies between the old and new positions, whichever way progress moves;
            // 20% to 30% on 200 px repaints X+40 to X+60.
            Rectangle optRect = new Rectangle(Rectangle.X + minXPos, Rectangle.Y, maxXPos - minXPos, Rectangle.Height);                        
            //将优化区域加入更新区域，然后更新
            _parent.Invalidate(optRect);
            //测试百分比文字所占区域
            string oldStrPercent = null;
            string newStrPercent = null;
            // Both the old and the new percentage areas are invalidated because their widths can
            // differ; going from "9%" to "10%" makes the text wider. The rectangles are centred in
            // the same way as in Paint.
            if (showPercent) {
                oldStrPercent = Convert.ToInt32(rateold * 100).ToString()+"%";
                newStrPercent = Convert.ToInt32(ratenew * 100).ToString()+"%";
            }else{
                oldStrPercent = null;
                newStrPercent = null;
            }
            if (oldStrPercent != null && newStrPercent != null) {
                // A Graphics object from the box is created here only to measure the percentage
                // text.
                Graphics g = _parent.CreateGraphics();
                SizeF oldStringSize = g.MeasureString(oldStrPercent, _parent.Font);
                SizeF newStringSize = g.MeasureString(newStrPercent, _parent.Font);
                RectangleF oldValueRect = new RectangleF(0, 0, oldStringSize.Width, oldStringSize.Height);
                RectangleF newValueRect = new RectangleF(0, 0, newStringSize.Width, newStringSize.Height);
                oldValueRect.X = (Rectangle.Width - oldStringSize.Width) / 2;
                oldValueRect.Y = (Rectangle.Height - oldStringSize.Height) / 2;
                newValueRect.X = (Rectangle.Width - newStringSize.Width) / 2;
                newValueRect.Y = (Rectangle.Height - newStringSize.Height) / 2;
                _parent.Invalidate(new Rectangle((int)oldValueRect.X + Rectangle.X, (int)oldValueRect.Y + Rectangle.Y, (int)oldValueRect.Width, (int)oldValueRect.Height));
                _parent.Invalidate(new Rectangle((int)newValueRect.X + Rectangle.X, (int)newValueRect.Y + Rectangle.Y, (int)newValueRect.Width, (int)newValueRect.Height));
            }
        }

        #endregion      
    }
}
