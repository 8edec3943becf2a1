/*
 * Creates a T from an embedded resource of this assembly by passing the resource stream to T's
 * constructor, then disposes the stream.
 */
using System;
using System.IO;

namespace BRITEZA.RENRILIN.Client.Common
{
    public static class VersionUtility
    {
        /// <summary>
        /// 读取名为 name 的嵌入资源，用资源流构造一个 T（如 Icon）。
        /// </summary>
        public static T GetObject<T>(string name)
        {
            using (Stream stream = typeof(VersionUtility).Assembly.GetManifestResourceStream(name))
            {
                return (T)Activator.CreateInstance(typeof(T), stream);
            }
        }
    }
}
