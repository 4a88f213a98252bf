namespace CALVADOR.FileTranferBox {
    /// <summary>
    /// 这里将实现格式化文本单位
    /// </summary>
    /// <remarks>
    /// 字节的单位有：1B=8位
    /// 1KB=1024B
    /// 1MB=1024KB
    /// 1GB=1024MB    
    /// </remarks>
    public class Format {
        /// <summary>
        /// 一个KB的字节个数
        /// </summary>
        private const long KB = 1024L;
        /// <summary>
        /// 一个MB的字节个数
        /// </summary>
        private const long MB = 1048576L;
        /// <summary>
        /// 一个GB的字节个数
        /// </summary>
        private const long GB = 1073741824L;
        /// <summary>
        /// B单位的格式化字符串
        /// </summary>
        private const string BFormatPattern = "{0} b";
        /// <summary>
        /// KB单位的格式化字符串
        /// </summary>
        private const string KBFormatPattern = "{0:0.#} KB";
        /// <summary>
        /// MB单位的格式化字符串
        /// </summary>
        private const string MBFormatPattern = "{0:0.#} MB";
        /// <summary>
        /// GB单位的格式化字符串
        /// </summary>
        private const string GBFormatPattern = "{0:0.##} GB";

        /// <summary>
        /// 用于格式化用字节表示的字符串，将其转换为kb或mb
        /// </summary>
        /// <param name="size">需要格式的处理的字节流大小</param>
        /// <returns>返回格式化后的字符</returns>
        public static string ToString(long size) {
            // Binary units: 1536 gives "1.5 KB", 1048576 gives "1 MB"; sizes under 1024 print in
            // whole units with "b". Negative values also fall here.
            if (size < KB) {
                return string.Format(BFormatPattern, size);
            } else if (size >= KB && size < MB) {
                return string.Format(KBFormatPattern, size / (float)KB);
            } else if (size >= MB && size < GB) {
                return string.Format(MBFormatPattern, size / (float)MB);
            } else {
                // GB keeps two decimals, KB and MB one; 1610612736 gives "1.5 GB".
                return string.Format(GBFormatPattern, size / (float)GB);
            }
        }
    }
}
