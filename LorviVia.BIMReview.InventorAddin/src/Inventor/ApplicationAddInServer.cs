using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Inventor;
using stdole;
namespace Inventor
{
	/// <summary>Defines the methods that Inventor calls to load and unload the add-in.</summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("E3571293-DB40-11D2-B783-0060B0F159EF")]
	[TypeIdentifier]
	public interface ApplicationAddInServer
	{
		/// <summary>Called by Inventor to load the add-in.</summary>
		/// <param name="AddInSiteObject">Provides the methods that the add-in uses to
		/// connect to Inventor. When the add-in is unloaded, the AddInSiteObject should be set to
		/// nothing.</param>
		/// <param name="FirstTime">Indicates whether this is the first time the add-in is loaded.</param>
		[DispId(50336257)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void Activate([In][MarshalAs(UnmanagedType.Interface)] ApplicationAddInSite AddInSiteObject, [In] bool FirstTime);
		//
		// Summary:
		//     Called by Inventor when the add-in is unloaded. This is the last method called
		//     before the application frees the add-in.
		[DispId(50336258)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void Deactivate();

		/// <summary>
		/// Receives the ID of a command Inventor asks the add-in to run.
		/// </summary>
		[DispId(50336259)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void ExecuteCommand(int CommandID);

		//
		// Summary:
		//     If the add-in has exposed automation objects, the Automation property allows
		//     other clients to gain access to these objects.
		[DispId(50336260)]
		object Automation
		{
			// Marshaled as IDispatch, so any object returned here must be visible to COM.
			[DispId(50336260)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}
	}
}
