namespace LorviVia.BIMReview.InventorAddin
{
    using System;
    using System.Runtime.Serialization;

    public static partial class StruWalkerDocumentExtensions
    {
        /// <summary>
        /// Writes and reads Type objects the way .NET Framework does, so that any runtime reads
        /// the saved document the same.
        /// </summary>
        internal static class NetFxUnitySerializationHolderTypeCompat
        {
            /// <summary>
            /// The unity type .NET Framework gives a runtime type.
            /// </summary>
            private const int RuntimeTypeUnity = 4;

            /// <summary>
            /// Writes a Type as System.UnitySerializationHolder with its Data (the type's full
            /// name), UnityType and AssemblyName entries; reads one back through ResolveType.
            /// </summary>
            internal sealed class UnityHolderTypeSurrogate : ISerializationSurrogate
            {
                public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
                {
                    Type type = (Type)obj;
                    info.FullTypeName = "System.UnitySerializationHolder";
                    info.AssemblyName = typeof(object).Assembly.FullName;
                    info.AddValue("Data", type.FullName);
                    info.AddValue("UnityType", RuntimeTypeUnity);
                    info.AddValue("AssemblyName", type.Assembly.FullName);
                }

                public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
                {
                    return ResolveType(info.GetString("Data") + ", " + info.GetString("AssemblyName"));
                }
            }
        }
    }
}
