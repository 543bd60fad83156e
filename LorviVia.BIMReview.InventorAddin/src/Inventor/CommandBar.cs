using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Inventor;
using stdole;
namespace Inventor
{
	/// <summary>Provides access to menu items (controls).</summary>
	[ComImport]
	[Guid("EF0F253F-6AF9-40A8-BD13-B136E00B6588")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface CommandBar
	{
		/// <summary>Gets the collection of controls on the command bar.</summary>
		[DispId(50364930)]
		CommandBarControls Controls
		{
			// Buttons are added through this collection with AddButton.
			[DispId(50364930)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
