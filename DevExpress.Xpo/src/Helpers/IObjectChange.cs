/*
 * Lets an object receive change notifications together with their sender and event arguments.
 */
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo.Helpers {
	public interface IObjectChange {
		void OnObjectChanged(object sender, ObjectChangeEventArgs args);
	}
}
