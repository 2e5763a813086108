namespace DevExpress.Persistent.Validation.SingleObject {
    using System.Reflection;
    /// <summary>
    /// Valid when the bool property is true.
    /// </summary>
    public class RuleFromBoolProperty : RulePropertyValue<bool> {
        protected override bool IsValueValid(bool value) {
            return value;
        }
        protected override string GetDefaultDescription() {
            return string.Format("{0} must be true", Property.Name);
        }
        public RuleFromBoolProperty(string id, PropertyInfo property, string contextIDs) : base(id, property, contextIDs) { }
    }
}
