/*
 * Uploads an in-memory picture and a UTF-8 text through AliUploader, each wrapped in a
 * MemoryStream, and prints the two returned links. It then passes the picture link back to
 * ImageDelete.
 */
using System;
using System.IO;
using System.Text;
using Client.BELROBEX;

namespace ClientExample
{
    /// <summary>
    /// Client.BELROBEX 示例：经 AliUploader 上传一张图片和一个文件，打印返回的链接，再删除图片
    /// </summary>
    static class Program
    {
        static void Main()
        {
            AliUploader uploader = new AliUploader();

            // 1x1 的 PNG 图片
            byte[] picture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP438AAAAQBAYDFKhhdAAAAAElFTkSuQmCC");
            string pictureUrl;
            // Each stream is disposed as soon as its upload call returns, so the upload has to
            // finish reading it within that call.
            using (MemoryStream fs = new MemoryStream(picture))
            {
                pictureUrl = uploader.ImageUpload("pictures/example", "sample.png", "image/png", fs);
            }
            Console.WriteLine("图片链接：" + pictureUrl);

            string fileUrl;
            using (MemoryStream fs = new MemoryStream(Encoding.UTF8.GetBytes("星联客户端示例文件")))
            {
                fileUrl = uploader.Upload("files/example", "readme.txt", "示例文件", "text/plain", fs);
            }
            Console.WriteLine("文件链接：" + fileUrl);

            // The delete is keyed by the link from the first upload, so it has to come after that
            // upload; a false result prints the failure text.
            Console.WriteLine("删除图片：" + (uploader.ImageDelete(pictureUrl) ? "成功" : "失败"));
        }
    }
}
