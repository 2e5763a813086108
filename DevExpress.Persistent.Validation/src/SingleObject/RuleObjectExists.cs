/*
 * Defines a search rule whose result is what IsSerchedObjectsExist reports for the target. Callers
 * set Criteria, IncludeSelf and LooksFor through the public re-declarations here.
 */
using System;
using DevExpress.Xpo;

namespace DevExpress.Persistent.Validation.SingleObject {
	public class RuleObjectExists : RuleSearchObject {
		protected override string GetDefaultDescription() {
			// Criteria is inserted unchanged, so "Price > 0" yields: The objects that satisfy the
			// "Price > 0" criteria must exist.
			return string.Format("The objects that satisfy the \"{0}\" criteria must exist", Criteria);
		}
		protected override bool IsValidInternal(IXPSimpleObject target) {
			return IsSerchedObjectsExist(target);
		}
		public new string Criteria {
			get { return base.Criteria; }
			set { base.Criteria = value; }
		}
		public new bool IncludeSelf {
			get { return base.IncludeSelf; }
			set { base.IncludeSelf = value; }
		}
		public new Type LooksFor {
			get { return base.LooksFor; }
			set { base.LooksFor = value; }
		}
		public RuleObjectExists(string id, string contextIDs, Type objectType)
			: base(id, contextIDs, objectType) {
		}
	}
}
