using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Inventor;
using stdole;
namespace Inventor
{
	/// <summary>Provides access to Inventor application objects and application-level settings.</summary>
	[ComImport]
	[DefaultMember("Type")]
	[Guid("70109AA0-63C1-11D2-B78B-0060B0EC020B")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface Application
	{
		/// <summary>Defines the type of this Inventor object.</summary>
		[DispId(0)]
		ObjectTypeEnum Type
		{
			// Marked as default member with DispId 0, like the other Type properties.
			[DispId(0)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			get;
		}

		/// <summary>Provides access to the application TransientGeometry object.</summary>
		[DispId(50331959)]
		TransientGeometry TransientGeometry
		{
			[DispId(50331959)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>Provides access to the currently active document.</summary>
		[DispId(50331905)]
		_Document ActiveDocument
		{
			// Typed as _Document; cast it to a concrete document interface such as
			// AssemblyDocument when needed.
			[DispId(50331905)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>Provides access to methods and properties to manage command exceution.</summary>
		[DispId(50331949)]
		CommandManager CommandManager
		{
			[DispId(50331949)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>Provides access to methods and properites to manipulate UserInterfaceEvents, InteractionEvents,
		/// Selection Events, and CommandEvents.</summary>
		[DispId(50331990)]
		UserInterfaceManager UserInterfaceManager

		{
			[DispId(50331990)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
