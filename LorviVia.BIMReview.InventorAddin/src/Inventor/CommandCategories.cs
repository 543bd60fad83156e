using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Inventor;
using stdole;
namespace Inventor
{
	/// <summary>Collection of CommandCategory objects, each identified by a name.</summary>
	[ComImport]
	[Guid("AE2CB260-129A-494C-9F8C-AD8140271E8A")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[DefaultMember("Item")]
	[TypeIdentifier]
	public interface CommandCategories : IEnumerable
	{
		/// <summary>Adds a command category and returns an object representing the command category.</summary>
		///
		/// <param name="DisplayName">The string that Inventor displays in places such as the Customize
		/// dialog box.</param>
		///
		/// <param name="InternalName">The string that is saved to files to identify the command category.</param>
		///
		/// <param name="ClientId">A GUID that Inventor uses to identify the command category outside of the file
		/// that shipped with the user interface. This is, in part, a performance optimization. Optional.</param>
		[DispId(50370817)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CommandCategory Add(
			[In][MarshalAs(UnmanagedType.BStr)] 
			string DisplayName,
			[In][MarshalAs(UnmanagedType.BStr)] 
			string InternalName, 
			[Optional]
			[In][MarshalAs(UnmanagedType.Struct)]
			object ClientId);
	}
}
