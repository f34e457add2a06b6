/*
 * Reads a binary-formatted object back from an image column of a data reader, and turns an object
 * into such bytes. ReadImageField asks the reader for the column's length and copies the bytes in
 * chunks into one buffer. It then deserializes them through StoredTypesBinder, which resolves each
 * named type and refuses any type outside the allowed set. SerializeObjectToImage writes the
 * object with a plain BinaryFormatter and returns the bytes. Both methods return null on failure,
 * and only the writer logs it.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using VdcUtils;
using System.Runtime.Serialization.Formatters.Binary;

namespace VdcDAL.DbBroker.Generic
{
    public static class DataReaderUtils
    {
        /// <summary>
        /// The reader must already be on a row. The method returns null instead of throwing when
        /// the column cannot be read or its bytes do not deserialize into allowed types.
        /// </summary>
        public static object ReadImageField(IDataReader dataReader, int imageFieldIndex)
        {
            try
            {
                // A null buffer makes GetBytes return the field's total length in bytes, so the
                // buffer is sized exactly.
                long bufferSize = dataReader.GetBytes(imageFieldIndex, 0, null, 0, 0);
                byte[] buffer = new byte[bufferSize];
                int chunkSize = 100; // Even if we have a 10000 byte blob, getbytes will fetch it chunkSize at a time
                long currentIndex = 0;
                int currentDataIndex = 0;

                // currentIndex counts the bytes actually copied, so the loop ends once the whole
                // field is in the buffer.
                while (currentIndex < bufferSize)
                {
                    // The count is capped at the bytes left, so the last read never runs past the
                    // buffer. For a 250-byte field the reads are 100, 100 and 50 bytes, at offsets
                    // 0, 100 and 200.
                    currentIndex += dataReader.GetBytes(imageFieldIndex, currentDataIndex, buffer, currentDataIndex, (int)Math.Min(chunkSize, bufferSize - currentDataIndex));
                    currentDataIndex += chunkSize;
                }

                // Map the byte array to the object
                MemoryStream memoryStream = new MemoryStream();
                memoryStream.Write(buffer, 0, buffer.Length);
                // After Write the position sits at the end, so it is moved back to the start
                // before the formatter reads.
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                // Every type named in the stream passes through the binder before an instance of
                // it is made.
                BinaryFormatter deserializer = new BinaryFormatter { Binder = new StoredTypesBinder() };
                return (deserializer.Deserialize(memoryStream));
            }
            catch
            {
                // A read error, a deserializing error and a refusal by the binder all end here as
                // null, with nothing logged.
                return null;
            }
        }

        /// <summary>
        /// Lets a stored object bring back only the entities' own types and the framework's plain
        /// values and collections, never a delegate, so a blob written by another hand makes no
        /// other type.
        /// </summary>
        private class StoredTypesBinder : SerializationBinder
        {
            private static readonly string[] FrameworkNamespaces = { "System", "System.Collections", "System.Collections.Generic", "System.Transactions" };

            /// <summary>
            /// The name is resolved with throwOnError set, so an unknown type throws at once
            /// instead of giving null. The type is then let through only if IsStoredType accepts
            /// it.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, true);
                if (!IsStoredType(type))
                {
                    throw new SerializationException("Type not allowed in a stored object: " + type.FullName);
                }
                return type;
            }

            private static bool IsStoredType(Type type)
            {
                if (type.IsArray)
                {
                    // An array is judged by its element type, so nested arrays are unwrapped one
                    // rank at a time.
                    return IsStoredType(type.GetElementType());
                }
                // Each generic argument must pass too. A framework collection holding a refused
                // type is therefore refused, even though the collection type alone would be
                // allowed.
                if (type.IsGenericType && !type.GetGenericArguments().All(IsStoredType))
                {
                    return false;
                }
                // Any type from either of these two assemblies is allowed without the namespace
                // check.
                if (type.Assembly == typeof(VdcCommon.VdcAction.VdcActionParametersBase).Assembly || type.Assembly == typeof(QLogger).Assembly)
                {
                    return true;
                }
                // Namespaces must match exactly. A type in System.IO or System.Reflection is
                // refused, while System.Collections.Generic.List is allowed.
                return FrameworkNamespaces.Contains(type.Namespace) && !typeof(Delegate).IsAssignableFrom(type)
                    && type.FullName != "System.DelegateSerializationHolder";
            }
        }

        /// <summary>
        /// Returns the whole stream content as a new array. On any failure the exception is logged
        /// and null is returned, so callers must expect null.
        /// </summary>
        public static byte[] SerializeObjectToImage(object objectToSerialize)
        {
            try
            {
                MemoryStream memoryStream = new MemoryStream();
                BinaryFormatter serializer = new BinaryFormatter();
                serializer.Serialize(memoryStream, objectToSerialize);
                memoryStream.Seek(0, SeekOrigin.Begin);
                return memoryStream.ToArray();
            }
            catch (Exception exc)
            {
                QLogger.Instance.Error("Serialization failed", exc);
            }
            return null;
        }
    }
}
