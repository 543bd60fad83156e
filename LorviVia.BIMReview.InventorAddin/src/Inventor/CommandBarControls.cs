using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Inventor;
using stdole;
namespace Inventor
{
	/// <summary>Collection of CommandBarControl objects</summary>
	[ComImport]
	[DefaultMember("Item")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("67B1BC45-4518-4DB9-A5D3-C0364374BB80")]
	[TypeIdentifier]
	public interface CommandBarControls : IEnumerable
	{
		/// <summary>Adds the button to the collection.</summary>
		///
		/// <param name="Before">Position of new button in command bar to insert the new button. Buttons will be labelled
		/// 1-n, with 1 as the left-most button. If this position exceeds the number of controls in the
		/// CommandBarControls collection, and error is returned. If the argument is 0, the button will be added
		/// to the end of CommandBar. Optional. Default is 0.</param>
		///
		/// <param name="ButtonDefinition">Command button definition</param>
		///
		/// <returns>The newly added CommandBarControl object</returns>
		[DispId(50365187)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CommandBarControl AddButton([In][MarshalAs(UnmanagedType.Interface)] ButtonDefinition ButtonDefinition, [In] int Before = 0);
	}
}
