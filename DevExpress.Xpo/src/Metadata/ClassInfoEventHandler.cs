/*
 * Delegate type for events that pass ClassInfoEventArgs along with their sender.
 */
namespace DevExpress.Xpo.Metadata {
	public delegate void ClassInfoEventHandler(object sender, ClassInfoEventArgs e);
}
