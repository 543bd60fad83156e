/*
 * Writes a StruWalkerDocument to a file in this order: a two-byte header, a BinaryFormatter graph
 * of the document (gzip-compressed if requested), then count-prefixed records that each model,
 * clash job, selection set, viewpoint and markup writes through its own Serialize method. Members
 * that are not reachable at compile time are found and called by reflection, through
 * InvokeInstance and SetAdditionalSerialisedData. Before the graph is written, each model's later
 * attributes are removed and the extra data is attached. The finally block undoes both steps in
 * reverse order, so the in-memory document is restored even when writing fails. A custom surrogate
 * selector sends every System.Type instance in the graph to a dedicated surrogate.
 */
namespace LorviVia.BIMReview.InventorAddin
{
    using AC.Applications.StruWalker.Controls;
    using AC.Applications.StruWalker.Controls.Clash;
    using AC.Applications.StruWalker.Controls.MarkUps;
    using AC.Applications.StruWalker.Controls.ViewPoints;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Text;

    public static partial class StruWalkerDocumentExtensions
    {
        /// <summary>
        /// A null document or filename throws ArgumentNullException. A null data argument is
        /// allowed and simply leaves the extra-data member null. FileMode.Create truncates an
        /// existing file, and FileShare.None blocks other access until the stream is disposed.
        /// </summary>
        public static void SerializeToFileExt(
            this StruWalkerDocument d,
            string filename,
            StruWalkerDocument.FileFormat format,
            AdditionalSerialisedData data)
        {
            if (d == null)
                throw new ArgumentNullException(nameof(d));
            if (filename == null)
                throw new ArgumentNullException(nameof(filename));

            // Declared outside the try so the finally block can dispose whichever stream ends up
            // outermost. Once the gzip wrap happens, this variable holds the GZipStream, and
            // disposing it also closes the underlying FileStream.
            Stream stream = null;
            // Maps each model to the object returned by RemoveLaterAttributes, which the finally
            // block passes back to AddAttributeDefinitions. Only models that reached the map
            // before a failure get restored.
            Dictionary<object, object> restoreMap = new Dictionary<object, object>();

            try
            {
                stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);

                //
                // Same RAW header structure as original file.
                //
                stream.WriteByte((byte)format);
                // Both header bytes go straight to the FileStream before any compression, so they
                // stay readable in every format. A file always begins with the format byte, then
                // the version byte, then the payload.
                stream.WriteByte(d.DocumentFileVersion);

                if (format == StruWalkerDocument.FileFormat.RawGZipped)
                {
                    // From here on, both the formatter output and every BinaryWriter record pass
                    // through the compressor.
                    stream = new GZipStream(stream, CompressionMode.Compress);
                }

                //
                // This must be set EXACTLY like StruWalkerDocument.SerializeToFile does.
                //
                foreach (var model in d.Models)
                {
                    restoreMap[model] = InvokeInstance(model, "RemoveLaterAttributes");
                }

                // Attached only for the duration of the graph write and cleared again in the
                // finally block.
                SetAdditionalSerialisedData(d, data);

                StreamingContext streamingContext =
                    new StreamingContext(StreamingContextStates.All);

                RuntimeTypeSurrogateSelector surrogateSelector =
                    new RuntimeTypeSurrogateSelector();

                // The selector sees every object in the graph, and the All context is passed to
                // each surrogate and ISerializable callback.
                BinaryFormatter binaryFormatter = new BinaryFormatter(
                    surrogateSelector,
                    streamingContext);

                binaryFormatter.Binder = AC.Shared.Graphics3D.Render.SerializationBinder;

                binaryFormatter.Serialize(stream, d);

                // Pushes the formatter output down before the BinaryWriter appends its records
                // after the graph on the same stream.
                stream.Flush();

                // The leaveOpen argument is true, so disposing the writer leaves the stream open
                // for the finally block to close.
                using (BinaryWriter binaryWriter =
                    new BinaryWriter(stream, Encoding.UTF8, true))
                {
                    // Each section is an Int32 count followed by that many records, so a reader
                    // must consume the sections in exactly this order.
                    binaryWriter.Write(d.Models.Count);

                    foreach (var model in d.Models)
                    {
                        InvokeInstance(model, "Serialize", binaryWriter);
                        binaryWriter.Flush();
                    }

                    // The version gates which sections are written. Version 2 or lower ends after
                    // the models; versions 3 to 6 add clash jobs, selection sets and viewpoints;
                    // version 7 and up also add markups. For example, version 5 writes everything
                    // except the markup section.
                    if (d.DocumentFileVersion > 2)
                    {
                        binaryWriter.Write(d.ClashJobs.Count);

                        foreach (var clashJob in d.ClashJobs)
                        {
                            // The version byte is boxed as a byte, and InvokeInstance converts it
                            // to match an int parameter. For example, byte 7 selects
                            // Serialize(BinaryWriter, int) and is passed as int 7.
                            InvokeInstance(
                                clashJob,
                                "Serialize",
                                binaryWriter,
                                d.DocumentFileVersion);
                        }

                        // Selection-set records take no version argument, so they resolve to the
                        // single-parameter Serialize overload.
                        binaryWriter.Write(d.ClashSelectionSets.Count);

                        foreach (var clashSelection in d.ClashSelectionSets)
                        {
                            InvokeInstance(
                                clashSelection,
                                "Serialize",
                                binaryWriter);
                        }

                        binaryWriter.Flush();

                        binaryWriter.Write(d.ViewPoints.Count);

                        foreach (ViewPoint viewPoint in d.ViewPoints)
                        {
                            InvokeInstance(
                                viewPoint,
                                "Serialize",
                                binaryWriter,
                                d.DocumentFileVersion);
                        }

                        binaryWriter.Flush();

                        if (d.DocumentFileVersion > 6)
                        {
                            binaryWriter.Write(d.MarkUps.Count);

                            foreach (MarkUp markup in d.MarkUps)
                            {
                                InvokeInstance(
                                    markup,
                                    "Serialize",
                                    binaryWriter,
                                    d.DocumentFileVersion);
                            }
                        }

                        binaryWriter.Flush();
                    }
                }
            }
            finally
            {
                // Runs whether or not the write succeeded, so the document never keeps the extra
                // data after this call.
                SetAdditionalSerialisedData(d, null);

                //
                // Restore later attributes.
                //
                foreach (var item in restoreMap)
                {
                    // Hands each model back the exact object its RemoveLaterAttributes call
                    // returned.
                    InvokeInstance(item.Key, "AddAttributeDefinitions", item.Value);
                }

                // Stays null only if the FileStream constructor itself threw.
                if (stream != null)
                {
                    stream.Dispose();
                }
            }
        }

        /// <summary>
        /// Looks for a property of any visibility first, then a non-public field, and assigns the
        /// value to the first one found. If neither exists, it throws MissingMemberException naming
        /// both candidates.
        /// </summary>
        private static void SetAdditionalSerialisedData(
            StruWalkerDocument document,
            AdditionalSerialisedData data)
        {
            //
            // The member may not be public, therefore we use reflection:
            // 1. If property exists, use it.
            // 2. Else if field exists, set it.
            //

            Type type = document.GetType();

            PropertyInfo property =
                type.GetProperty(
                    "AdditionalSerialisedData",
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            if (property != null)
            {
                property.SetValue(document, data, null);
                return;
            }

            FieldInfo field =
                type.GetField(
                    "mAdditionalSerialisedData",
                    BindingFlags.Instance | BindingFlags.NonPublic);

            if (field != null)
            {
                field.SetValue(document, data);
                return;
            }

            throw new MissingMemberException(
                type.FullName,
                "AdditionalSerialisedData / mAdditionalSerialisedData");
        }

        /// <summary>
        /// Calls the first method, in the order GetMethods returns them, whose name and parameter
        /// count match and whose parameters all accept the arguments. It returns that method's
        /// result, which is null for a void method. If no method matches, it throws
        /// MissingMethodException.
        /// </summary>
        private static object InvokeInstance(
            object target,
            string methodName,
            params object[] args)
        {
            //
            // Invokes public/private instance methods by name.
            // This avoids direct compile-time dependency on modified DLL API.
            //
            // Methods used:
            //      RemoveLaterAttributes()
            //      AddAttributeDefinitions(object)
            //      Serialize(BinaryWriter)
            //      Serialize(BinaryWriter, int)
            //
            var type = target.GetType();

            var methods = type
                .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(x => x.Name == methodName)
                .ToList();

            foreach (var method in methods)
            {
                var parameters = method.GetParameters();

                // Parameter counts must match exactly, so a parameter with a default value still
                // has to be passed explicitly.
                if (parameters.Length != args.Length)
                {
                    continue;
                }

                bool compatible = true;

                for (int i = 0; i < parameters.Length; i++)
                {
                    // A null argument fits a reference or Nullable parameter but rules out a plain
                    // value-type parameter, such as int.
                    if (args[i] == null)
                    {
                        if (parameters[i].ParameterType.IsValueType &&
                            Nullable.GetUnderlyingType(parameters[i].ParameterType) == null)
                        {
                            compatible = false;
                            break;
                        }

                        continue;
                    }

                    // An argument is accepted either when it is already an instance of the
                    // parameter type, or when both types are primitive and can be converted later.
                    if (!parameters[i].ParameterType.IsInstanceOfType(args[i]) &&
                        !CanConvertNumeric(args[i].GetType(), parameters[i].ParameterType))
                    {
                        compatible = false;
                        break;
                    }
                }

                if (!compatible)
                {
                    continue;
                }

                // Converted values go into a new array, so the caller's argument array stays
                // unchanged.
                object[] converted = new object[args.Length];

                for (int i = 0; i < args.Length; i++)
                {
                    converted[i] = ConvertIfNeeded(args[i], parameters[i].ParameterType);
                }

                // Any exception thrown by the target method reaches the caller wrapped in a
                // TargetInvocationException.
                return method.Invoke(target, converted);
            }

            throw new MissingMethodException(type.FullName, methodName);
        }

        /// <summary>
        /// Strips Nullable from both types and then requires both to be primitive. For example,
        /// byte to int? becomes byte to int, which returns true.
        /// </summary>
        private static bool CanConvertNumeric(Type from, Type to)
        {
            from = Nullable.GetUnderlyingType(from) ?? from;
            to = Nullable.GetUnderlyingType(to) ?? to;

            return from.IsPrimitive && to.IsPrimitive;
        }

        /// <summary>
        /// Null passes through unchanged, and a value already of the target type is returned as is.
        /// Primitive mismatches go through Convert.ChangeType, and anything else is returned
        /// unchanged.
        /// </summary>
        private static object ConvertIfNeeded(object value, Type targetType)
        {
            if (value == null)
            {
                return null;
            }

            Type t = Nullable.GetUnderlyingType(targetType) ?? targetType;

            if (t.IsInstanceOfType(value))
            {
                return value;
            }

            if (CanConvertNumeric(value.GetType(), t))
            {
                return Convert.ChangeType(value, t);
            }

            return value;
        }

        #region Runtime type resolving

        private static Type ResolveType(string assemblyQualifiedName)
        {
            if (string.IsNullOrEmpty(assemblyQualifiedName))
            {
                return typeof(string);
            }

            //
            // First try per-version assembly-qualified name.
            //
            Type type = Type.GetType(assemblyQualifiedName, false);

            if (type != null)
            {
                return type;
            }

            //
            // Fallback by type name only, if assembly version changed.
            //
            int comma = assemblyQualifiedName.IndexOf(',');
            string typeNameOnly =
                comma > 0 ? assemblyQualifiedName.Substring(0, comma) : assemblyQualifiedName;

            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = asm.GetType(typeNameOnly, false, false);

                if (type != null)
                {
                    return type;
                }
            }

            //
            // Final fallback.
            //
            return typeof(string);
        }

        #endregion

        #region Surrogate Selector active on serialisation

        /// <summary>
        /// Surrogate selector for the BinaryFormatter
        /// </summary>
        private sealed class RuntimeTypeSurrogateSelector : ISurrogateSelector
        {
            /// <summary>
            /// Points to the next selector in the chain. It stays null until ChainSelector is
            /// called, and as built in SerializeToFileExt nothing is ever chained.
            /// </summary>
            private ISurrogateSelector mNextSelector;

            /// <summary>
            /// notify any chained ISurrogateSelector objects that the 
            /// calling ISurrogateSelector cannot handle a serialisation of a specific object
            /// </summary>
            /// <exception cref="ArgumentNullException"></exception>
            /// <exception cref="SerializationException"></exception>
            public void ChainSelector(ISurrogateSelector selector)
            {
                // Rejects null and rejects this same instance. Otherwise the new selector is
                // appended to the end of the chain rather than replacing the current next one.
                if (selector == null)
                    throw new ArgumentNullException(nameof(selector));

                if (selector == this)
                    throw new SerializationException("Cannot chain selector to itself.");

                if (mNextSelector == null)
                {
                    mNextSelector = selector;
                    return;
                }

                mNextSelector.ChainSelector(selector);
            }

            /// <summary>
            /// return next selector
            /// </summary>
            public ISurrogateSelector GetNextSelector()
            {
                return mNextSelector;
            }

            /// <summary>
            /// Find a surrogate for a specific type.
            /// </summary>
            public ISerializationSurrogate GetSurrogate(Type type, StreamingContext context,
                out ISurrogateSelector selector)
            {
                // Any type assignable to System.Type gets a new surrogate on each call, with this
                // instance reported as the selector. Other types are passed down the chain, and a
                // null result means default serialization.
                if (type != null &&
                    typeof(Type).IsAssignableFrom(type))
                {
                    selector = this;
                    return new NetFxUnitySerializationHolderTypeCompat.UnityHolderTypeSurrogate();
                }

                if (mNextSelector != null)
                {
                    return mNextSelector.GetSurrogate(type, context, out selector);
                }

                selector = null;
                return null;
            }
        }

        #endregion
    }
}
