using XFrame.DB;
using XFrame.Util;

namespace BarCode.Entity
{
    /// <summary>
    /// 数据库连接设置
    /// </summary>
    public interface IDBSetting
    {
        /// <summary>
        /// 标题
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// 数据仓语言
        /// </summary>
        DbProvider Provider { get; set; }

        /// <summary>
        /// 服务器地址
        /// </summary>
        string Server { get; set; }

        /// <summary>
        /// 数据库
        /// </summary>
        string Database { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        string UserName { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        string Passwrod { get; set; }

        /// <summary>
        /// 返回连接语言
        /// </summary>
        /// <returns></returns>
        string ToString();
    }

}
