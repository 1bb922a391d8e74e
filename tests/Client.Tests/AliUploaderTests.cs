using System;
using System.IO;
using System.Net;
using Client.BELROBEX;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// Uploads to the object store (the OSS replacement: folder "oss" of appSetting OSS.LocalFolder beside the tests).
    /// </summary>
    [Collection("client")]
    public class AliUploaderTests
    {
        [Fact]
        public void Uploads_behind_links_to_the_stored_bytes_and_deletes_a_picture()
        {
            byte[] bytes = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
            string wav = Path.GetTempFileName();
            File.WriteAllBytes(wav, new byte[] { 0x52, 0x49, 0x46, 0x46, 9 });

            AliUploader uploader = new AliUploader();
            string picture = uploader.ImageUpload("pictures/2024", "part.png", "image/png", new MemoryStream(bytes));
            string sound = uploader.SoundUpLoad("13800138000/20240601101500.wav", wav);
            Assert.Equal(bytes, new WebClient().DownloadData(picture));
            Assert.Equal(File.ReadAllBytes(wav), new WebClient().DownloadData(sound));

            // a public bucket's links are its permanent addresses, which ImageDelete takes
            string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "oss");
            Directory.CreateDirectory(root);
            File.WriteAllText(Path.Combine(root, "shared.acl"), "public-read");
            AliUploader shared = new AliUploader { Bucket = "shared" };
            string url = shared.ImageUpload("pictures/2024", "part.png", "image/png", new MemoryStream(bytes));
            string stored = Path.Combine(root, "shared", url.Replace("https://shared.oss-cn-qingdao.aliyuncs.com/", ""));
            Assert.Equal(bytes, File.ReadAllBytes(stored));
            Assert.True(shared.ImageDelete(url));
            Assert.False(File.Exists(stored));
        }
    }
}
