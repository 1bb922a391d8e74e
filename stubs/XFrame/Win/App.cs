// Replacement of the maker's framework XFrame: XFrame.Win.App, the application's shared settings (member set taken from the callers).
using System.Drawing;

namespace XFrame.Win
{
    public class App
    {
        private static App _current;

        /// <summary>
        /// 程序唯一的 App 实例
        /// </summary>
        public static T Current<T>() where T : App, new()
        {
            if (!(_current is T)) _current = new T();
            return (T)_current;
        }

        /// <summary>
        /// 窗体背景色
        /// </summary>
        public Color FromBackColor { get; set; } = SystemColors.Control;
    }
}
