/*
 * Turns a value taken from a criterion into its persistent form through ExtractPersistentValue.
 */
namespace DevExpress.Xpo.Helpers {
	public interface IPersistentValueExtractor {
		object ExtractPersistentValue(object criterionValue);
	}
}
