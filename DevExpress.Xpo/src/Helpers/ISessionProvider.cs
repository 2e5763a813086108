/*
 * Supplies a Session on top of the data layer and dictionary from IDataLayerProvider.
 */
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo.Helpers {
	public interface ISessionProvider : IDataLayerProvider {
		Session Session { get; }
	}
}
