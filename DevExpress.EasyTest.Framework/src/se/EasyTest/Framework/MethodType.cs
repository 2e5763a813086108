/*
 * Declares six method kinds, numbered 0 to 5 in declaration order.
 */
namespace se.EasyTest.Framework{
	public enum MethodType{
		mtOpenModule, mtLogin, mtInputText, mtMainMenuItemClickSync,
		mtClickObject, mtIsControlVisible
	};
}
