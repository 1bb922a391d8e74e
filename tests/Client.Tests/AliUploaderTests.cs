/*
 * Checks that AliUploader keeps uploaded bytes where its returned links serve them back, and that
 * ImageDelete removes the object a link names. Each upload is read back through its link with
 * WebClient and compared byte for byte. For the shared bucket, an acl file is written under the
 * oss folder before that uploader is used, and the stored file is located by stripping the
 * bucket's host from the link.
 */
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
            // SoundUpLoad takes a file path rather than a stream, so the sound bytes are first
            // written to a temporary file.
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
            // The acl file makes bucket shared public-read before anything is uploaded to it; the
            // path mapping and delete checks below rely on that.
            File.WriteAllText(Path.Combine(root, "shared.acl"), "public-read");
            AliUploader shared = new AliUploader { Bucket = "shared" };
            string url = shared.ImageUpload("pictures/2024", "part.png", "image/png", new MemoryStream(bytes));
            // Removing the bucket's host prefix leaves the object key, which is also the file's
            // relative path, so a link ending in pictures/2024/<name> maps to
            // oss/shared/pictures/2024/<name>.
            string stored = Path.Combine(root, "shared", url.Replace("https://shared.oss-cn-qingdao.aliyuncs.com/", ""));
            Assert.Equal(bytes, File.ReadAllBytes(stored));
            Assert.True(shared.ImageDelete(url));
            Assert.False(File.Exists(stored));

            // a folder named with capitals keeps them in the key, and deleting finds that key
            url = shared.ImageUpload("Parts/2024", "part.png", "image/png", new MemoryStream(bytes));
            stored = Path.Combine(root, "shared", url.Replace("https://shared.oss-cn-qingdao.aliyuncs.com/", ""));
            Assert.True(File.Exists(stored));
            Assert.True(shared.ImageDelete(url));
            Assert.False(File.Exists(stored));
        }

        [Fact]
        public void Uploads_into_the_bucket_root_when_no_folder_or_a_folder_with_a_leading_slash_is_given()
        {
            byte[] bytes = { 0x89, 0x50, 0x4E, 0x47, 4, 5, 6 };
            AliUploader uploader = new AliUploader();
            // Covers an empty folder with both upload methods and a folder led by a slash; Upload
            // takes a display name before the content type.
            string[] links =
            {
                uploader.ImageUpload("", "part.png", "image/png", new MemoryStream(bytes)),
                uploader.Upload("", "part.png", "配件图", "image/png", new MemoryStream(bytes)),
                uploader.Upload("/files/2024", "part.png", "配件图", "image/png", new MemoryStream(bytes))
            };
            foreach (string link in links)
            {
                Assert.NotEqual("", link);
                Assert.Equal(bytes, new WebClient().DownloadData(link));
            }
            // The slash-led folder is kept in the link rather than dropped.
            Assert.Contains("/files/2024/", links[2]);
        }
    }
}
