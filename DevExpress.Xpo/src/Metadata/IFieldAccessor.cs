/*
 * Gets or sets a value on an object passed in, so callers need no direct member access.
 */
namespace DevExpress.Xpo.Metadata{
	public interface IFieldAccessor {
		void SetValue(object theObject, object value);
		object GetValue(object theObject);
	}
}
