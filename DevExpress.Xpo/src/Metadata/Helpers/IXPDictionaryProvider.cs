/*
 * Gives access to an XPDictionary; IDataLayerProvider and ISessionProvider build on this contract.
 */
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo.Metadata.Helpers {
	public interface IXPDictionaryProvider {
		XPDictionary Dictionary { get; }
	}
}
