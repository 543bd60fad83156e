using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Inventor;
using stdole;
namespace Inventor
{
	/// <summary>Transient circle defined by center point, normal and radius.</summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("49CB4BB5-872A-11D3-8524-0060B0F0B5B7")]
	[TypeIdentifier]
	public interface Circle
	{
		/// <summary>Provides access to the center point of the circle</summary>
		[DispId(67115571)]
		Point Center
		{
			[DispId(67115571)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			// Setting Center changes this transient circle in place; it takes a Point COM
			// interface.
			[DispId(67115571)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		/// <summary>Provides access to the normal vector to the plane the circle lies on.</summary>
		[DispId(67115572)]
		UnitVector Normal
		{
			[DispId(67115572)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[DispId(67115572)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		/// <summary>Provides access to the radius of the circle.</summary>
		[DispId(67115573)]
		double Radius
		{
			[DispId(67115573)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			get;
			// Radius is a plain double with no marshaling attribute, unlike the interface-typed
			// properties.
			[DispId(67115573)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			set;
		}
	}
}
