using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Inventor;
namespace Inventor
{
	/// <summary>Represents a set of commands that typically form a menu bar.</summary>
	[ComImport]
	[DefaultMember("Item")]
	[Guid("6B821DA7-B56B-44FC-859F-4DABA658C6E2")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface CommandCategory : IEnumerable
	{
		/// <summary>Adds the ButtonDefinition object to the collection.</summary>
		///
		/// <param name="Command">The ButtonDefinition of the command object.</param>
		[DispId(50370561)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void Add([In][MarshalAs(UnmanagedType.IDispatch)] object Command);
	}
}
