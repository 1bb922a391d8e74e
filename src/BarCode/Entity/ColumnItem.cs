namespace BarCode.Entity
{
    /// <summary>
    /// Name, display order and width of one column.
    /// </summary>
    public class ColumnItem
    {
        /// <summary>
        /// 列名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 输入时的显示顺序
        /// </summary>
        public int DisplayIndex { get; set; }

        /// <summary>
        /// 列宽
        /// </summary>
        public int Width { get; set; }
    }
}
