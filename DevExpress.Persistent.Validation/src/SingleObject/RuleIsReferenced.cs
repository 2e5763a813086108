/*
 * Defines a search rule that rebuilds its criteria on each check to match objects whose
 * ReferencePropertyName path leads to the target's key. The check's result is what
 * IsSerchedObjectsExist reports for the target.
 */
using System;
using System.Collections.ObjectModel;
using DevExpress.Xpo;

namespace DevExpress.Persistent.Validation.SingleObject {
	public class RuleIsReferenced : RuleSearchObject {
		private string referencePropertyName;
		protected override bool IsValidInternal(IXPSimpleObject target) {
			// The key name is used twice: ReferencePropertyName "Owner" and key "Oid" give
			// [Owner.Oid] == '@Oid'. Any criteria set earlier is overwritten on every call.
			Criteria = string.Format("[{0}.{1}] == '@{1}'", referencePropertyName, target.ClassInfo.KeyProperty.Name);
			return IsSerchedObjectsExist(target);
		}
		public RuleIsReferenced(string id, string contextIDs, Type objectType) : base(id, contextIDs, objectType) { }
		public override ReadOnlyCollection<string> UsedProperties {
			get { return EmptyStringCollection; }
		}
		public new Type LooksFor {
			get { return base.LooksFor; }
			set { base.LooksFor = value; }
		}
		public string ReferencePropertyName {
			get { return referencePropertyName; }
			set { referencePropertyName = value; }
		}
	}
}
