using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Inventor;
using stdole;
namespace Inventor
{
	/// <summary>Represents a file containing one or more parts referenced by an assembly.</summary>
	[ComImport]
	[DefaultMember("Type")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("29F0D465-C114-11D2-B77F-0060B0F159EF")]
	[TypeIdentifier]
	public interface AssemblyDocument
	{
		/// <summary>Defines the type of this Inventor object.</summary>
		[DispId(0)]
		ObjectTypeEnum Type
		{
			[DispId(0)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			get;
		}

		/// <summary>Provides access to the standard and custom (user-defined) property
		/// sets associated with the document.</summary>
		[DispId(50332191)]
		PropertySets PropertySets
		{
			// Holds both standard and user-defined property sets.
			[DispId(50332191)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>Provides access to the associated AssemblyComponentDefinition object.</summary>
		[DispId(100663554)]
		AssemblyComponentDefinition ComponentDefinition
		{
			// Assembly contents are reached through this definition.
			[DispId(100663554)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
