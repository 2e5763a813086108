/*
 * Declares a COM dispatch interface so managed code can call a catalog object's Create method
 * through late binding.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace DevExpress.Xpo.DB.Helpers.ADOXChunk {
	[ComImport, Guid("00000603-0000-0010-8000-00AA006D2EA4"),
	TypeLibType(TypeLibTypeFlags.FLicensed),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface CatalogInt {
		/// <summary>
		/// Dispatched by id 6; the returned VARIANT is unwrapped into an object.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Struct)]
		[DispId(6)]
		Object Create(
			[In] string connectString
		);
	}
}
