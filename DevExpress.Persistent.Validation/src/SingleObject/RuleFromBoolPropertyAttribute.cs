/*
 * Declares a property attribute whose CreateBaseRule turns its ID, context IDs and the decorated
 * property into a RuleFromBoolProperty.
 */
using System;

namespace DevExpress.Persistent.Validation.SingleObject {
	/// <summary>
	/// AllowMultiple lets one property carry several of these attributes, each yielding its own
	/// rule.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public class RuleFromBoolPropertyAttribute : Loading.RulePropertyBaseAttribute {
		protected override RuleBase CreateBaseRule() {
			return new RuleFromBoolProperty(ID, TargetProperty, ContextIDs);
		}
		public RuleFromBoolPropertyAttribute(string id, string contextIDs, string description) : base(id, contextIDs, description) { }
	}
}
