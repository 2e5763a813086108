/*
 * Names the phases of a collection change: before or after an add or a remove.
 */
namespace DevExpress.Xpo {
	public enum XPCollectionChangedType {
		BeforeAdd,
		AfterAdd,
		BeforeRemove,
		AfterRemove
	}
}
