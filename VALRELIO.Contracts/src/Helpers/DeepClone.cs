using System;
using System.IO;
using System.Runtime.Serialization;

namespace VALRELIO.Contracts.Helpers
{
    public static class DeepClone //https://msdn.microsoft.com/en-us/library/system.icloneable.aspx
    {
        /// <summary>
        /// Deep copies an object
        /// </summary>
        /// <typeparam name="T">the type of the object to be deep copied</typeparam>
        /// <param name="source">the object to be deep copied</param>
        /// <returns>the deep copied object</returns>
        public static T Clone<T>(T source)
        {
            if (!typeof(T).IsSerializable) throw new ArgumentException("The type must be serializable.", "source");

            if (source == null) return default(T);

            var serializer = new DataContractSerializer(typeof(T), null, int.MaxValue, false, true, null);
            Stream stream = new MemoryStream();
            using (stream)
            {
                serializer.WriteObject(stream, source);
                stream.Seek(0, SeekOrigin.Begin);
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
