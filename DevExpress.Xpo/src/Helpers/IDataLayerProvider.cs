/*
 * Exposes a data layer alongside the XPDictionary inherited from IXPDictionaryProvider, so one
 * object supplies both.
 */
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.DB;

namespace DevExpress.Xpo.Helpers {
	public interface IDataLayerProvider:IXPDictionaryProvider {
		IDataLayer DataLayer { get; }
	}
}
