using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Inventor;
using stdole;
namespace Inventor
{
	/// <summary>Provides access to methods and properties associated with the assembly ComponentDefinition.</summary>
	[ComImport]
	[Guid("AA044AA1-D685-11D3-B7A0-0060B0F159EF")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface AssemblyComponentDefinition
	{
		/// <summary>Provides access to the collection of all component occurrences within the assembly.</summary>
		[DispId(67113268)]
		ComponentOccurrences Occurrences
		{
			// Occurrences holds the component occurrences of this assembly.
			[DispId(67113268)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>Provides access to the document that contains the component definition.</summary>
		[DispId(67113270)]
		object Document
		{
			// Returned as IDispatch object, not a typed document; cast it before use.
			[DispId(67113270)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		/// <summary>Provides access to the parameters associated with a model or the component of a model.</summary>
		[DispId(100663810)]
		Parameters Parameters
		{
			// Parameters of the model or component, reached through the definition.
			[DispId(100663810)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
