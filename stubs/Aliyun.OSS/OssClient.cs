// Replacement of the Aliyun OSS client (OssClient, ObjectMetadata, AccessControlList) over the local folder of LocalStore.
using System;
using System.Collections.Generic;
using System.IO;
using Aliyun.OSS.Common;

namespace Aliyun.OSS
{
    public class ObjectMetadata
    {
        public string ContentType { get; set; }
    }

    public class AccessControlList
    {
        /// <summary>
        /// Empty for a private bucket, else the bucket's canned ACL.
        /// </summary>
        public IEnumerable<string> Grants { get; internal set; }
    }

    public class OssClient
    {
        /// <summary>
        /// Endpoint and keys are not needed by the local folder.
        /// </summary>
        public OssClient(string endpoint, string accessKeyId, string accessKeySecret)
        {
        }

        public void PutObject(string bucketName, string key, Stream content, ObjectMetadata metadata)
        {
            string path = LocalStore.ObjectPath(bucketName, key);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var file = File.Create(path))
            {
                content.CopyTo(file);
            }
            string metaPath = LocalStore.MetaPath(bucketName, key);
            Directory.CreateDirectory(Path.GetDirectoryName(metaPath));
            File.WriteAllText(metaPath, metadata == null ? "" : metadata.ContentType ?? "");
        }

        public void PutObject(string bucketName, string key, string fileToUpload)
        {
            using (var content = File.OpenRead(fileToUpload))
            {
                PutObject(bucketName, key, content, null);
            }
        }

        public AccessControlList GetBucketAcl(string bucketName)
        {
            string path = LocalStore.AclPath(bucketName);
            string acl = File.Exists(path) ? File.ReadAllText(path).Trim() : "private";
            return new AccessControlList { Grants = acl == "private" ? new string[0] : new[] { acl } };
        }

        /// <summary>
        /// A file:// link to the stored object; the expiry cannot be kept by a plain file.
        /// </summary>
        public Uri GeneratePresignedUri(string bucketName, string key, DateTime expiration)
        {
            return new Uri(LocalStore.ObjectPath(bucketName, key));
        }

        public void DeleteObject(string bucketName, string key)
        {
            File.Delete(LocalStore.ObjectPath(bucketName, key));
            File.Delete(LocalStore.MetaPath(bucketName, key));
        }
    }
}
