using System;
using System.Collections.Generic;

namespace CALVADOR.FileTranferBox {
    /// <summary>
    /// 文件进度项集合
    /// </summary>
    internal class TransferItemCollection : System.Collections.CollectionBase {

        /// <summary>
        /// 初始化一个新实例:TransferItemCollection类
        /// </summary>
        public TransferItemCollection() {

        }

        /// <summary>
        /// 初始化一个新实例:TransferItemCollection类
        /// </summary>
        public TransferItemCollection(int capacity)
            : base(capacity) {

        }

        /// <summary>
        /// 索引器：TransferItemCollection 类
        /// </summary>
        public FileTranferItem this[int index] {
            get {
                return (FileTranferItem)this.InnerList[index];
            }
            set {
                // The setter stores directly into the inner list and skips the CollectionBase
                // OnSet hooks.
                this.InnerList[index] = value;
            }
        }
        /// <summary>
        /// 添加项
        /// </summary>
        public int AddItem(FileTranferItem item) {
            return this.InnerList.Add(item);
        }
        /// <summary>
        /// Item comes before index here, unlike IList.Insert.
        /// </summary>
        public void Insert(FileTranferItem item, int index) {
            this.InnerList.Insert(index, item);
        }
        /// <summary>
        /// 移除项
        /// </summary>
        public void Remove(FileTranferItem item) {
            // Removes only the first match; removing an item that is absent does nothing.
            this.InnerList.Remove(item);
        }
        /// <summary>
        /// 在集合中搜索指定的对象，并返回与整个 System.Collections.ArrayList 中第一个匹配项从零开始的索引
        /// </summary>
        public int IndexOf(FileTranferItem item) {
            return this.InnerList.IndexOf(item);
        }
        /// <summary>
        /// 确定某元素是否在集合中
        /// </summary>
        /// <param name="item">要在集合中定位的 Object。该值可以为空引用（在 Visual Basic 中为 Nothing）。</param>
        public bool Contains(FileTranferItem item) {
            return this.InnerList.Contains(item);
        }
    }
}
