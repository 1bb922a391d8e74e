using System;
using System.Data.SQLite;
using System.IO;

namespace Client.BELROBEX.CC301
{
    /// <summary>
    /// 来电记录：保存到本地录音记录表（DBer 的 SoundList），录音文件上传到文件服务器
    /// </summary>
    public class CCBll
    {
        /// <summary>
        /// 保存一次来电（state：true 已接，false 未接）；有录音文件时先上传，上传地址记为 SOUNDID，UPSTATE 为 1
        /// </summary>
        public static void AddCall(string phone, string file, int rentId, int chainId, int zenberexId, int userId, bool state)
        {
            string soundId = string.Empty;
            if (!string.IsNullOrEmpty(file) && File.Exists(file))
            {
                soundId = new AliUploader().SoundUpLoad(rentId + "/" + phone + "/" + Path.GetFileName(file), file);
            }
            using (SQLiteConnection conn = new SQLiteConnection("data source = " + DBer.fileName))
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand("insert into SoundList (NGUID, PHONE, STATE, SOUNDID, UPSTATE, CDATE, LNAME, RENT, CHAIN, ZENBEREX, USERID) " +
                    "values (@nguid, @phone, @state, @soundid, @upstate, @cdate, @lname, @rent, @chain, @zenberex, @userid)", conn);
                cmd.Parameters.AddWithValue("@nguid", Guid.NewGuid().ToString("N"));
                cmd.Parameters.AddWithValue("@phone", phone);
                cmd.Parameters.AddWithValue("@state", state ? 1 : 0);
                cmd.Parameters.AddWithValue("@soundid", soundId);
                cmd.Parameters.AddWithValue("@upstate", string.IsNullOrEmpty(soundId) ? 0 : 1);
                cmd.Parameters.AddWithValue("@cdate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                cmd.Parameters.AddWithValue("@lname", file);
                cmd.Parameters.AddWithValue("@rent", rentId);
                cmd.Parameters.AddWithValue("@chain", chainId);
                cmd.Parameters.AddWithValue("@zenberex", zenberexId);
                cmd.Parameters.AddWithValue("@userid", userId);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
