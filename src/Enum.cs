using System;

namespace CALVADOR.FileTranferBox {
    /// <summary>
    /// Sender is the FileTranferItem raising the event.
    /// </summary>
    public delegate void ButtonEventHandler(object o, EventArgs e);

    /// <summary>
    /// 表示下载时的大小
    /// </summary>
    public enum IconSize {
        /// <summary>
        /// 小尺寸
        /// </summary>
        Small = 0,       
        /// <summary>
        /// 大尺寸
        /// </summary>
        Large = 1
    }
    /// <summary>
    /// 滚动的方式
    /// </summary>
    public enum ScrollDirection {
        /// <summary>
        /// 向上
        /// </summary>
        UP = 0,
        /// <summary>
        /// 向下
        /// </summary>
        DOWN=1
    }
    /// <summary>
    /// 表示进度的传输类型
    /// </summary>
    public enum TransferType {
        /// <summary>
        /// 发送文件
        /// </summary>
        SendFile=0,
        /// <summary>
        /// 接受文件
        /// </summary>
        ReceiveFile=1
    }
}
