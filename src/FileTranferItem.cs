/*
 * Draws one file transfer straight onto a FileTranferBox control, not as a child control: an icon,
 * a caption, the file name, a progress bar, byte counts, a speed, and links to cancel, or to
 * reject, save and save as. The constructor builds the bar and the links from the owning box and
 * picks the links to show from the transfer type. RegisterEvent must then hook the item's click,
 * press, move and paint handlers onto the box, and UnRegisterEvent unhooks them. Progress comes in
 * through TransferSize, which throttles updates, works out the speed and bar value, and asks the
 * box to repaint only the areas that changed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Diagnostics;

namespace CALVADOR.FileTranferBox { 
    /// <summary>
    /// 某个文件传输项
    /// </summary>
    public class FileTranferItem : FileObject{        
        /// <summary>
        /// Raised with this item as sender when the cancel link on a send item is clicked; the
        /// reject, save and save-as events work the same way for receive items.
        /// </summary>
        public event ButtonEventHandler FileCancel;
        public event ButtonEventHandler FileReject;
        public event ButtonEventHandler FileSave;
        public event ButtonEventHandler FileSaveAs;        
        /// <summary>
        /// Raised by the Value setter whenever the new bar value is at or above Max minus Min, so
        /// it fires again for each later value that stays in that range.
        /// </summary>
        public event EventHandler OnFileTransferFinish;

        #region 信息
        [Category("TranferItem")]
        public object UserData{
            get { return userData; }
            set { userData = value; }
        }
        /// <summary>
        /// 是否显示该文件传输项
        /// </summary>
        [Category("TranferItem")]
        public bool Visbile{
            // Only OnPaint reads this flag; changing it does not request a repaint.
            get { return visible; }
            set { visible = value; }
        }              
        #endregion        

        #region 外观        
        /// <summary>
        /// 设置|获取该文件传输项的父传输列表控件
        /// </summary>
        [Category("TranferItem")]
        [Browsable(false)]
        public FileTranferBox Parent{
            get { return _parent; }
            set { if (_parent != value) _parent = value;}
        }
        /// <summary>
        /// 设定|获取该传输项的传输进度
        /// </summary>
        [Category("TranferItem")]
        public int Value{
            get { return processBar.Value; }
            set {
                // The finish test compares against Max minus Min, not Max: with Min 0 and Max 100
                // it fires at 100, and with Min 10 and Max 100 it fires at 90.
                processBar.Value = value;
                if (!(processBar.Value < (processBar.Max - processBar.Min)) && OnFileTransferFinish != null)
                    this.OnFileTransferFinish(this,EventArgs.Empty);
            }
        }                
        /// <summary>
        /// 该文件对应的图像
        /// </summary>
        [Category("TranferItem")]
        public System.Drawing.Image ExtImage {
            get { return extImage; }
            set {
                if(extImage!=value){
                    // The replaced image is disposed here, so an image assigned through this
                    // property belongs to the item from then on; the image given to the
                    // constructor is stored directly.
                    if (extImage != null) extImage.Dispose();
                    extImage = value;
                }
            }
        }
        /// <summary>
        /// 设置|获取该项是否处于鼠标经过状态
        /// </summary>
        [Category("TranferItem")]
        public bool MouseHover {
            get { return mouseHover; }
            set {
                if (value != mouseHover) {
                    mouseHover = value;
                    if (_parent != null) {
                        _parent.Invalidate(this.Rectangle);
                    }
                }
            }
        }                
        /// <summary>
        /// 设置该文件项的传输类型
        /// </summary>
        [Category("TranferItem")]
        public TransferType TransferType {
            get {
                return transferType;
            }
            set {
                // Only requests a repaint; the link visibility and captions set in the constructor
                // stay as they are, though OnPaint picks which links to lay out from this value.
                if (value != transferType) {
                    transferType = value;
                    if (_parent != null) {
                        _parent.Invalidate(this.Rectangle);
                    }
                }
            }
        }                 
        /// <summary>
        /// 该文件传输的速度
        /// </summary>
        [Browsable(false)]
        [Category("TranferItem")]
        public string TransferSpeed {
            get { return transferSpeed; }
        }        
        /// <summary>
        /// 已经传输的文档大小
        /// </summary>
        [Browsable(false)]
        [Category("TranferItem")]
        public long TransferSize {
            get { return transferSize; }
            set {
                if (transferSize != value) {
                    //计算文件传输速度                    
                    TimeSpan timeSpan = DateTime.Now - lastRecord;
                    // Updates closer together than half a second are dropped entirely, except the
                    // one that reaches the file's size, so the transfer always finishes.
                    if (timeSpan.TotalSeconds > 0.5 || value >= fileSize) {
                        // Speed is the bytes added since the last accepted update divided by the
                        // seconds elapsed: 1,048,576 more bytes after 1 second shows "1 MB/s"
                        // through Format.ToString. On the first update lastRecord still holds
                        // DateTime.MinValue, so the elapsed time is huge and the speed shows "0
                        // b/s".
                        long range = value - transferSize;
                        double speed = 0d;
                        // Elapsed time can be zero only when the update reaches the file size,
                        // since shorter intervals are dropped otherwise.
                        if (timeSpan.TotalSeconds != 0d) {
                            speed = range / timeSpan.TotalSeconds;
                        }
                        transferSpeed = Format.ToString((long)speed) + "/s";
                        transferSize = value;
                        // Maps bytes onto the bar range: 2,097,152 of 4,194,304 bytes with Min 0
                        // and Max 100 gives 0.5 and then 50. Going through Value also raises the
                        // finish event once the range is reached.
                        float haveSend = transferSize * 1f / fileSize;
                        float pValue = haveSend * (this.processBar.Max - this.processBar.Min);                       
                        this.Value = (int)pValue;       
                        // Repaints only the byte-count strip below the bar; Processbar.Value
                        // queues the bar's own repaint.
                        this.InvalidateFileSize();                  
                        // Reset only on accepted updates, so the bytes of dropped updates count
                        // toward the next measured interval.
                        lastRecord = DateTime.Now;                  
                    }
                }
            }
        }
        /// <summary>
        /// 文件大小
        /// </summary>
        [Category("TranferItem")]
        public long FileSize {
            get { return fileSize; }
            // Neither repaints nor recomputes Value; set it before progress arrives, because
            // TransferSize divides by it.
            set { fileSize = value; }
        }
        /// <summary>
        /// 发送|接受的文件名
        /// </summary>
        [Category("TranferItem")]
        public string FileName {
            get { return fileName; }
            set { fileName = value; }
        }
        /// <summary>
        /// 该项的标题信息
        /// </summary>
        [Category("TranferItem")]
        public string Caption {
            // No repaint is requested; the new caption shows on the next paint.
            get { return caption; }
            set {
                caption = value;                
            }
        }
        /// <summary>
        /// 设置|获取该项使用的一般字体颜色，如果它的值为Color.Empty，则将使用父控件的颜色
        /// </summary>
        [Category("TranferItem")]
        public Color NormalFontColor {
            // When this is Color.Empty, OnPaint falls back to the box's NormalFontColor;
            // HoverFontColor falls back to the box's colour in the same way.
            get { return normalFontColor; }
            set {
                if (value != normalFontColor) {
                    normalFontColor = value;
                    if(_parent!=null)_parent.Invalidate();
                }
            }
        }
        /// <summary>
        /// 设置|获取该项使用的当鼠标经过是的字体颜色，如果它的值为Color.Empty，则使用父控件的颜色
        /// </summary>
        [Category("TranferItem")]
        public Color HoverFontColor {
            get { return hoverFontColor; }
            set {
                if (value != hoverFontColor) {
                    hoverFontColor = value;
                    if (_parent != null) _parent.Invalidate();
                }
            }
        }

        #endregion

        #region 回发
        /// <summary>
        /// These four handlers ignore their link argument, which OnMouseClick passes as null, and
        /// raise the public events with this item as sender.
        /// </summary>
        private void OnFileCancel(FileLinkButton linkButton, EventArgs e) {
            if(FileCancel!=null)
                FileCancel(this, e);
        }
        private void OnFileReject(FileLinkButton linkButton, EventArgs e) {
            if(FileReject!=null)
                FileReject(this, e);
        }
        private void OnFileSave(FileLinkButton linkButton, EventArgs e) {
            if(FileSave!=null)
                FileSave(this, e);
        }
        private void OnFileSaveAs(FileLinkButton linkButton, EventArgs e) {
            if(FileSaveAs!=null)
                FileSaveAs(this, e);
        }
        #endregion

        #region 内部函数
        /// <summary>
        /// 注册事件
        /// </summary>
        public void RegisterEvent() {            
            // Each item subscribes its own handlers to the box, so every registered item receives
            // every click, move and paint on the box and filters by its own rectangles. Calling
            // this twice subscribes the handlers twice.
            _parent.MouseClick+=(MouseEventHandler)_delegates[0];
            _parent.MouseDown += (MouseEventHandler)_delegates[1];
            _parent.MouseMove += (MouseEventHandler)_delegates[2];
            _parent.Paint += (PaintEventHandler)_delegates[3];
        }
        /// <summary>
        /// 取消事件
        /// </summary>
        public void UnRegisterEvent() {
            // Removes the four delegates held in _delegates, which the constructor creates through
            // Initialize.
            _parent.MouseClick -= (MouseEventHandler)_delegates[0];
            _parent.MouseDown -= (MouseEventHandler)_delegates[1];
            _parent.MouseMove -= (MouseEventHandler)_delegates[2];
            _parent.Paint -= (PaintEventHandler)_delegates[3];
        }
        /// <summary>
        /// 初始化当前传输项
        /// </summary>
        private void Initialize() {
            //初始化控件
            lbCancel = new FileLinkButton(Parent);
            lbReject = new FileLinkButton(Parent);
            lbSave = new FileLinkButton(Parent);
            lbSaveAs = new FileLinkButton(Parent);
            // Parent returns _parent, so the constructor assigns the box before calling
            // Initialize. The bar copies the box's Min and Max only once, so later changes on the
            // box do not reach it.
            processBar = new Processbar(_parent);
            processBar.Min = _parent.Min;
            processBar.Max = _parent.Max;
            //委派对鼠标的按下和移动事件的处理
            _delegates = new Delegate[4];
            // Index 0 is click, 1 is mouse down, 2 is mouse move and 3 is paint; RegisterEvent and
            // UnRegisterEvent cast by the same positions.
            _delegates[0] = new MouseEventHandler(OnMouseClick);
            _delegates[1] = new MouseEventHandler(OnMouseDown);
            _delegates[2] = new MouseEventHandler(OnMouseMove);
            _delegates[3] = new PaintEventHandler(OnPaint);
        }

        /// <summary>
        /// At most one link fires per click, tested in the order cancel, reject, save, save as.
        /// Cancel counts only on send items and the other three only on receive items; the links'
        /// Visible flags are not checked.
        /// </summary>
        private void OnMouseClick(object sender, MouseEventArgs e) {
            if (this.transferType == TransferType.SendFile && lbCancel.HitTest(e.X, e.Y))
                this.OnFileCancel(null, EventArgs.Empty);
            else if (this.transferType == TransferType.ReceiveFile  && lbReject.HitTest(e.X,e.Y))
                this.OnFileReject(null, EventArgs.Empty);
            else if (this.transferType == TransferType.ReceiveFile && lbSave.HitTest(e.X, e.Y)) {
                OnFileSave(null, EventArgs.Empty);
            } else if (this.transferType == TransferType.ReceiveFile && lbSaveAs.HitTest(e.X, e.Y)) {
                OnFileSaveAs(null, EventArgs.Empty);
            } 
        }
        #region 绘制函数
        /// <summary>
        /// 重绘时调用
        /// </summary>
        private void OnPaint(object sender, PaintEventArgs e) {
            // Hidden items draw nothing, but OnMouseClick does not check this flag.
            if (!visible) return;
            Graphics g = e.Graphics;
            Brush brush = null;
            StringFormat strFormat = new StringFormat();
            strFormat.Alignment = StringAlignment.Near;
            strFormat.Trimming = StringTrimming.EllipsisWord;
            strFormat.FormatFlags = StringFormatFlags.NoWrap;

            // The icon sits 4 pixels in from the item's top-left corner and is scaled into the
            // fixed 32 by 32 rectangle, whatever the image's size. Without an image the method
            // returns before drawing text, bar or links, and the links keep their earlier
            // rectangles for hit testing.
            rectImage.X = this.Rectangle.X + LEFTSPACE;
            rectImage.Y = this.Rectangle.Y + TOPSPACE;
            if (extImage == null) {
                Debug.WriteLine("文件图像为空");
                return;
            } else {
                g.DrawImage(extImage, rectImage,
                    new Rectangle(0, 0, extImage.Width, extImage.Height),
                    GraphicsUnit.Pixel);
            }

            //计算消息的可用层度
            int freewidth = this._parent.ClientRectangle.Width - rectImage.Width - LEFTSPACE - TOPSPACE - RIGHTSPACE;
            // freewidth is the box's client width minus the 32-pixel icon and 12 pixels of
            // padding; a 300-pixel box gives 256. Text wider than that is cut off with an ellipsis
            // through the NoWrap and EllipsisWord format.
            SizeF strSize = g.MeasureString(caption, _parent.Font);
            strSize.Width = Math.Min(freewidth, strSize.Width);            
            RectangleF strRect = new RectangleF(new PointF(0, 0), strSize);            
            //描绘传输消息
            strRect.X = this.Rectangle.X + LEFTSPACE + rectImage.Width + LEFTSPACE;
            strRect.Y = this.Rectangle.Y + TOPSPACE;            
            // One brush serves the caption, file name, byte counts and speed. It is chosen by
            // hover state, and the item's colour is used over the box's unless it is empty.
            if(mouseHover)
                brush=new SolidBrush(hoverFontColor.IsEmpty?this._parent.HoverFontColor:hoverFontColor);
            else
                brush = new SolidBrush(normalFontColor.IsEmpty ? this._parent.NormalFontColor : normalFontColor);
            g.DrawString(caption, _parent.Font, brush, strRect, strFormat);
            //描绘文件名称
            strSize = g.MeasureString(fileName, _parent.Font);
            strSize.Width = Math.Min(freewidth, strSize.Width);
            RectangleF fileNameRect = new RectangleF(new PointF(0, 0), strSize);
            fileNameRect.X = this.Rectangle.X + LEFTSPACE + rectImage.Width + LEFTSPACE;
            // The file name line sits 4 pixels below the caption's measured height.
            fileNameRect.Y = strRect.Y + strRect.Height + TOPSPACE;
            g.DrawString(fileName, _parent.Font, brush, fileNameRect, strFormat);
            //描绘进度条                        
            Rectangle rectBar = Rectangle.Empty;
            // The bar sits 8 pixels below the icon and spans the item's width less 8. Its
            // rectangle is reassigned on every paint, which also moves the areas that
            // Processbar.OptimizeRect and InvalidateFileSize invalidate.
            rectBar.X = this.Rectangle.X + LEFTSPACE;
            rectBar.Y = this.Rectangle.Y + rectImage.Height + 2 * TOPSPACE;
            rectBar.Width = this.Rectangle.Width - 2 * TOPSPACE;
            rectBar.Height = 16;
            this.processBar.Rectangle = rectBar;
            this.processBar.Paint(g);
            //描绘进度大小
            string progValue = Format.ToString(transferSize) + "/" + Format.ToString(FileSize);
            strSize = g.MeasureString(progValue, _parent.Font);
            RectangleF progSizeRect = new RectangleF(new Point(0, 0), strSize);
            // The byte counts are right-aligned 4 pixels inside the bar's right edge, on a line
            // just below the bar; the speed shares that line at the left.
            progSizeRect.X = processBar.Right - strSize.Width - LEFTSPACE;
            progSizeRect.Y = processBar.Y + processBar.Height + TOPSPACE;
            g.DrawString(progValue, _parent.Font, brush, progSizeRect, strFormat);
            //描绘传输速度
            strSize = g.MeasureString(transferSpeed, _parent.Font);
            RectangleF speedSizeRect = new RectangleF(new Point(0, 0), strSize);
            speedSizeRect.X = this.Rectangle.X + LEFTSPACE;
            speedSizeRect.Y = progSizeRect.Y;
            g.DrawString(transferSpeed, _parent.Font, brush, speedSizeRect, strFormat);
            
            //处于更多选项中
            Rectangle linkRect = Rectangle.Empty;
            if (this.transferType == TransferType.SendFile) {
                //取消
                linkRect.X = rectBar.Right - 50 - LEFTSPACE;
                linkRect.Y = (int)progSizeRect.Y + (int)progSizeRect.Height + TOPSPACE;
                linkRect.Width = 50;
                linkRect.Height = 20;
                this.lbCancel.Rectangle = linkRect;
                this.lbCancel.Visible = true;
                this.lbCancel.Paint(g);                
            } else {                
                //拒绝                                
                int smallwidth = (this.Rectangle.Width - 16) / 3;
                linkRect.X = rectBar.Right - smallwidth - LEFTSPACE;
                linkRect.Y = (int)progSizeRect.Height + TOPSPACE + (int)progSizeRect.Y;
                linkRect.Width = 50;
                linkRect.Height = 20;
                this.lbReject.Rectangle = linkRect;
                this.lbReject.Visible = true;
                this.lbReject.Paint(g);
                //保存
                linkRect.X = rectBar.Right - smallwidth*2 - 2* LEFTSPACE;
                linkRect.Y = (int)progSizeRect.Height + TOPSPACE + (int)progSizeRect.Y;
                linkRect.Width = 50;
                linkRect.Height = 20;
                this.lbSave.Rectangle = linkRect;
                this.lbSave.Visible = true;
                this.lbSave.Paint(g);
                //另存为
                linkRect.X = rectBar.Right - smallwidth * 3 - 3 * LEFTSPACE;
                linkRect.Y = (int)progSizeRect.Height + TOPSPACE + (int)progSizeRect.Y;
                linkRect.Width = 50;
                linkRect.Height = 20;
                this.lbSaveAs.Rectangle = linkRect;
                this.lbSaveAs.Visible = true;
                this.lbSaveAs.Paint(g);
            }
        }
        #endregion
        /// <summary>
        /// 刷新文件大小
        /// </summary>
        private void InvalidateFileSize() {
            // The measurement gives only the text height. The invalidated strip spans the whole
            // item width, starting 2 pixels to its left, just below the bar as OnPaint last placed
            // it.
            Graphics g = _parent.CreateGraphics();
            string progValue = Format.ToString(transferSize) + "/" + fileSize;
            SizeF strSize = g.MeasureString(progValue, _parent.Font);
            RectangleF progSizeRect = new RectangleF(new Point(0, 0), strSize);
            progSizeRect.X = this.Rectangle.X;
            progSizeRect.Y = processBar.Y + processBar.Height + TOPSPACE;
            progSizeRect.Width = this.Rectangle.Width;
            if (_parent != null) {
                _parent.Invalidate(new Rectangle((int)progSizeRect.X-2,(int)progSizeRect.Y, (int)progSizeRect.Width+2, (int)progSizeRect.Height));                
            }
            g.Dispose();
        }
        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e) {
            // Every registered item runs this on each mouse move over the box and then sets the
            // box's cursor, so the item whose handler runs last decides between Hand and Arrow.
            bool find = false;            
            // Hover setters repaint only when the state changes, so repeated moves inside the same
            // area cost no redraw.
            this.MouseHover = this.Rectangle.Contains(e.X, e.Y);

            if (lbCancel.Visible && lbCancel.HitTest(e.X, e.Y)) {
                find = true;
                lbCancel.MouseHover = true;
            }
            else lbCancel.MouseHover = false;

            if (lbReject.Visible && lbReject.HitTest(e.X, e.Y)) {
                find = true;
                lbReject.MouseHover = true;
            }
            else lbReject.MouseHover = false;

            if (lbSaveAs.Visible && lbSaveAs.HitTest(e.X, e.Y)) {
                find = true;
                lbSaveAs.MouseHover = true;
            }
            else lbSaveAs.MouseHover = false;
            if (lbSave.Visible && lbSave.HitTest(e.X, e.Y)) {
                find = true;
                lbSave.MouseHover = true;
            }
            else lbSave.MouseHover = false;
            if (find)
                _parent.Cursor = Cursors.Hand;
            else
                _parent.Cursor = Cursors.Arrow;
            
        }

        /// <summary>
        /// Marks the pressed link so that its next paint draws it one pixel offset;
        /// FileLinkButton.Paint clears the flag afterwards, and this handler clears it for links
        /// outside the press point.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e) {

            if (lbCancel.Visible && lbCancel.HitTest(e.X, e.Y)) {
                lbCancel.MouseDown = true;
            }
            else lbCancel.MouseDown = false;

            if (lbReject.Visible && lbReject.HitTest(e.X, e.Y)) {
                lbReject.MouseDown = true;
            }
            else lbReject.MouseDown = false;

            if (lbSaveAs.Visible && lbSaveAs.HitTest(e.X, e.Y)) {
                lbSaveAs.MouseDown = true;
            }
            else lbSaveAs.MouseDown = false;
            if (lbSave.Visible && lbSave.HitTest(e.X, e.Y)) {
                lbSave.MouseDown = true;
            }
            else lbSave.MouseDown = false;

        }
        #endregion      
      
        #region 成员
        /// <summary>
        /// Padding in pixels for the layout in OnPaint.
        /// </summary>
        private const int LEFTSPACE = 4;
        private const int TOPSPACE = 4;
        private const int RIGHTSPACE = 4;
        private const int BOTTOMSPACE = 4;

        private bool mouseHover=false;

        private System.Drawing.Color normalFontColor;//常规的字体颜色

        private System.Drawing.Color hoverFontColor;//鼠标经过时的字体颜色  


        #endregion
        //局部图像        
        private StringAlignment align = StringAlignment.Near;
        private Image extImage=null;
        /// <summary>
        /// Fixed icon box; OnPaint changes only its position.
        /// </summary>
        private Rectangle rectImage = new Rectangle(0, 0, 32, 32);
        private string caption;//消息的内容
        private string fileName = null;
        
        private long fileSize;
        private long transferSize;

        private int itemSpace;
        //文件传输速度
        private string transferSpeed;
        //是否显示该传输项
        private bool visible=true;    
        //进度条
        Processbar processBar;
        //文件链接
        FileLinkButton lbCancel;
        FileLinkButton lbSaveAs;
        FileLinkButton lbSave;
        FileLinkButton lbReject;
        //传输类型
        TransferType transferType;
        //用户数据
        private object userData;
        //最后刷新时间记录
        DateTime lastRecord;        
        private Delegate[] _delegates;
        private FileTranferBox _parent;
        #region 公开构造函数
        /// <summary>
        /// The type decides which links get captions and are visible. The image is stored as given,
        /// and the box is needed at once, because Initialize builds the links and the bar from it.
        /// </summary>
        public FileTranferItem(string fileName, long fileSize, Image image, 
            TransferType type, FileTranferBox box) {
            //初始化基本信息
            this.fileName = fileName;
            this.fileSize = fileSize;            
            this.extImage = image;
            this.transferType = type;
            this._parent = box;
            //初始化构建控件
            Initialize();
            //为不同的类型做不同的处理
            switch (type) {
                // Send items show only the cancel link; the other three links keep their default
                // caption and stay hidden.
                case TransferType.SendFile:                    
                    //不显示拒绝和保存按钮
                    lbReject.Visible = false;
                    lbSave.Visible = false;
                    lbSaveAs.Visible = false;
                    lbCancel.Visible = true;
                    lbCancel.Caption = "取消";
                    caption = "发送文件";
                    break;
                // Receive items show reject, save and save as, and hide cancel.
                case TransferType.ReceiveFile:                       
                    //不显示取消按钮
                    lbCancel.Visible = false;
                    lbReject.Visible = true;
                    lbSave.Visible = true;
                    lbSaveAs.Visible = true;
                    lbSaveAs.Caption = "另存为";
                    lbSave.Caption = "保存";
                    lbReject.Caption = "拒绝";
                    caption = "接受文件";
                    break;                
            }
        }
        #endregion
    }
}
