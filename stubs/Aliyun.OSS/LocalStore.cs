// Replacement of the Aliyun OSS service side: where buckets, objects and their ACL/metadata live on this machine.
using System;
using System.Configuration;
using System.IO;

namespace Aliyun.OSS.Common
{
    /// <summary>
    /// Root folder = appSetting "OSS.LocalFolder" (relative to the program's folder), default "oss".
    /// Object: root/bucket/key; content type: root/bucket.meta/key; canned ACL: root/bucket.acl
    /// ("private", "public-read" or "public-read-write"; no file = private).
    /// </summary>
    internal static class LocalStore
    {
        internal static string Root
        {
            get
            {
                string folder = ConfigurationManager.AppSettings["OSS.LocalFolder"];
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.IsNullOrEmpty(folder) ? "oss" : folder);
            }
        }

        internal static string ObjectPath(string bucket, string key)
        {
            return Path.Combine(Root, bucket, CheckKey(key));
        }

        internal static string MetaPath(string bucket, string key)
        {
            return Path.Combine(Root, bucket + ".meta", CheckKey(key));
        }

        internal static string AclPath(string bucket)
        {
            return Path.Combine(Root, bucket + ".acl");
        }

        // OSS refuses object names that are empty or begin with "/" or "\"
        private static string CheckKey(string key)
        {
            if (string.IsNullOrEmpty(key) || key.StartsWith("/") || key.StartsWith("\\"))
            {
                throw new ArgumentException("The object key is invalid: " + key, "key");
            }
            return key.Replace('/', Path.DirectorySeparatorChar);
        }
    }
}
