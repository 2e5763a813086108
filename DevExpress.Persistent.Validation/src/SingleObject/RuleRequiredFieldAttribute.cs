/*
 * Property attribute that creates a RuleRequiredField from its ID, the stored TargetProperty and
 * its ContextIDs.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.Validation.Loading;

namespace DevExpress.Persistent.Validation.SingleObject {
    public sealed class RuleRequiredFieldAttribute : RulePropertyBaseAttribute {
        protected override RuleBase CreateBaseRule() {
            // TargetProperty is null here unless SetTargetProperty was called first.
            return new RuleRequiredField(ID, TargetProperty, ContextIDs);
        }
        public RuleRequiredFieldAttribute(string id, string contextIDs, string description) : base(id, contextIDs, description) {
        }
    }
}
