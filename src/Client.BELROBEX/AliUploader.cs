/*
 * Uploads streams and local files to an Alibaba Cloud OSS bucket, and deletes objects by their
 * public URL. All calls share one lazily created OssClient and the lowercased Bucket name. Stream
 * uploads build the object key from a normalized sub-folder plus a generated file name that keeps
 * only the original extension. SoundUpLoad instead uses a fixed sounds/ prefix and the caller's
 * name. After each upload the bucket ACL is read to choose between a five-minute signed link and a
 * plain bucket URL. Any failure is logged and yields an empty string rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
//阿里云OSS
using Aliyun.OSS;
using Aliyun.OSS.Common;

using System.Windows.Forms;
using XFrame.Data;
using XFrame.Util;


namespace Client.BELROBEX
{
    /// <summary>
    /// 阿里云图片上传器
    /// </summary>
    public class AliUploader
    {
        /// <summary>
        /// 阿里云OSS服务
        /// </summary>
        private OssClient _ossClienter = null;

        /// <summary>
        /// 服务器名称
        /// </summary>
        private string _bucket = "belremex";

        /// <summary>
        /// 文件图片空间服务器名称
        /// </summary>
        public string Bucket
        {
            get
            {
                // Each read passes the stored name through _c.IfNull and lowercases it. Keys,
                // signed links and the URLs that ImageDelete matches therefore all use the
                // lowercase form, even if a mixed-case name was assigned.
                return _c.IfNull(this._bucket).ToLower();
            }
            set
            {
                this._bucket = value;
            }
        }

        /// <summary>
        /// 阿里云服务
        /// </summary>
        protected OssClient OssClienter
        {
            get
            {
                // The client is built on first use with the fixed endpoint and key pair below,
                // then reused by every upload and delete on this instance.
                if (_ossClienter == null)
                {
                    const string endpoint = "http://oss-cn-qingdao.aliyuncs.com";
                    string AccessKeyId = "YOUR_ACCESS_KEY_ID";
                    string AccessKeySecret = "YOUR_ACCESS_KEY_SECRET";

                    _ossClienter = new OssClient(endpoint, AccessKeyId, AccessKeySecret);
                }

                return _ossClienter;
            }
        }    

        /// <summary>
        /// 图片文件上传
        /// </summary>
        /// <param name="subFolder">子文件夹</param>
        /// <param name="fileName">上传图片名称</param>
        /// <param name="contentType">格式</param>
        /// <param name="fs">文件流</param>
        /// <returns></returns>
        public string ImageUpload(string subFolder, string fileName, string contentType, Stream fs)
        {
            var objectMeta = new ObjectMetadata()
            {
                ContentType = contentType
            };

            //字符串修改部分
            string uploadFoldPath = _c.IfNull(subFolder).Replace("\\", "/");
            while (uploadFoldPath.EndsWith("/") && uploadFoldPath.Length > 0)
            {
                uploadFoldPath = uploadFoldPath.Remove(uploadFoldPath.Length - 1);
            }
            //文件名称产生方式
            fileName = $"{Coder.GenerateUniqueCode()}.{FileUtil.GetExtName(fileName)}";
            // Leading slashes are trimmed both from the folder and from the joined key. An empty
            // or "/"-only folder therefore yields a bare file name instead of a key starting with
            // "/".
            string objectKey = string.Format("{0}/{1}", uploadFoldPath.TrimStart('/'), fileName).TrimStart('/');
            try
            {
                OssClienter.PutObject(Bucket, objectKey, fs, objectMeta);

                // The ACL is fetched after every upload, one extra request each time, to decide
                // which kind of URL to return.
                var acl = OssClienter.GetBucketAcl(Bucket);
                var uri = string.Empty;
                // When the ACL lists no grants, the link is signed with the client's key and
                // expires five minutes after the local clock time. With any grant, the plain
                // bucket URL is returned, which has no expiry and carries the host prefix
                // ImageDelete matches.
                if (!acl.Grants.Any())
                {
                    uri = OssClienter.GeneratePresignedUri(Bucket, objectKey, DateTime.Now.AddMinutes(5)).AbsoluteUri;
                }
                else
                {
                    uri = $"https://{Bucket}.oss-cn-qingdao.aliyuncs.com/{objectKey}";
                }

                return uri;
            }
            catch (Exception ex)
            {                
                // Errors are logged, not rethrown; callers see failure only as the empty string
                // returned below.
                JLogger.Current.Error("AliUploader.ImageUnload", "上传图片到阿里云失败!", ex);
            }
            return "";
        }


        /// <summary>
        /// Uploads the local file at pathStr under "sounds/" plus newName with its leading slashes
        /// removed. No unique name is generated, so a repeated name replaces the earlier object. A
        /// null newName throws inside the try and ends as string.Empty.
        /// </summary>
        public string SoundUpLoad(string newName, string pathStr)
        {
            try
            {
                // Calling Loger here runs Loger's static constructor on first use, which queries
                // WMI for hardware details before this line is written.
                Loger.WriteLog("文件上传参数: " + newName + ", " + pathStr);
                var objectKey = "sounds/" + newName.TrimStart('/');
                OssClienter.PutObject(Bucket, objectKey, pathStr);
                var acl = OssClienter.GetBucketAcl(Bucket);
                var uri = string.Empty;

                if (!acl.Grants.Any())
                {
                    uri = OssClienter.GeneratePresignedUri(Bucket, objectKey, DateTime.Now.AddMinutes(5)).AbsoluteUri;
                }
                else
                {
                    uri = $"https://{Bucket}.oss-cn-qingdao.aliyuncs.com/{objectKey}";
                }

                return uri;
            }
            catch (Exception ex)
            {
                JLogger.Current.Error("AliUploader.FileUpLoad", "上传文件到阿里云失败!", ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// 删除阿里云图片
        /// </summary>
        /// <param name="url">图片访问地址</param>
        /// <returns>成功与否</returns>
        public bool ImageDelete(string url)
        {
            // Any URL that _v.IsEmpty accepts counts as already deleted and returns true.
            if (_v.IsEmpty(url))
            {
                //图片不存在视为成功
                return true;
            }
            // The host prefix is matched without regard to case; the key keeps its case, as stored.
            string host = $"https://{Bucket}.oss-cn-qingdao.aliyuncs.com/";
            string objectKey = url.StartsWith(host, StringComparison.OrdinalIgnoreCase) ? url.Substring(host.Length) : url;
            // When the host prefix did not match, the key equals the whole URL, so equal lengths
            // mean the URL is not on this bucket's https host. Such URLs, including http links and
            // links on another host, are left alone and reported as success.
            if (objectKey.Length == url.Length)
            {
                //路径地址错误不用删除
                return true;
            }
            try
            {
                // Only a thrown error yields false. The key is taken verbatim from the URL, so any
                // query string after the path stays part of it.
                OssClienter.DeleteObject(Bucket, objectKey);
            }
            catch
            {              
                return false;
            }
            return true;
        }

        /// <summary>
        /// Follows the same flow as ImageUpload. The folder's leading slash is removed only by the
        /// trim on the joined key, which gives the same key, and errors are logged under a
        /// different name.
        /// </summary>
        public string Upload(string subFolder, string fileName, string remark, string contentType, Stream fs)
        {
            var objectMeta = new ObjectMetadata();
            objectMeta.ContentType = contentType;

            //字符串修改部分
            string uploadFoldPath = _c.IfNull(subFolder).Replace("\\", "/");
            while (uploadFoldPath.EndsWith("/") && uploadFoldPath.Length > 0)
            {
                uploadFoldPath = uploadFoldPath.Remove(uploadFoldPath.Length - 1);
            }
            //文件名称产生方式
            fileName = $"{Coder.GenerateUniqueCode()}.{FileUtil.GetExtName(fileName)}";

            // A leading "/" is dropped, as OSS refuses keys starting with it. The remark parameter
            // is not used.
            string objectKey = string.Format("{0}/{1}", uploadFoldPath, fileName).TrimStart('/');
            try
            {
                OssClienter.PutObject(Bucket, objectKey, fs, objectMeta);
                var acl = OssClienter.GetBucketAcl(Bucket);
                var uri = string.Empty;
                if (!acl.Grants.Any())
                {
                    uri = OssClienter.GeneratePresignedUri(Bucket, objectKey, DateTime.Now.AddMinutes(5)).AbsoluteUri;
                }
                else
                {
                    uri = $"https://{Bucket}.oss-cn-qingdao.aliyuncs.com/{objectKey}";
                }

                return uri;
            }
            catch (Exception ex)
            {                
                JLogger.Current.Error("AliUploader.Upload", "上传图片到阿里云失败!", ex);
            }
            return "";
        }
    }
}
