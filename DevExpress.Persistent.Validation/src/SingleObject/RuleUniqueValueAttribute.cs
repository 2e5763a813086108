/*
 * Marks a property as needing a unique value. CreateBaseRule builds a RuleUniqueValue for the
 * property's declaring type and gives it the property name. It copies the two message settings
 * only when they are non-empty, and it always copies CheckEmptyValue.
 */
namespace DevExpress.Persistent.Validation.SingleObject {
	public sealed class RuleUniqueValueAttribute : Loading.RulePropertyBaseAttribute {
		private string foundObjectMessagesSeparator;
		private string foundObjectMessageFormat;
		private bool checkEmptyValue;
		public RuleUniqueValueAttribute(string id, string contextIDs, string description) : base(id, contextIDs, description) { }
		protected override RuleBase CreateBaseRule() {
			// DeclaringType is the class that declares the property, so an inherited property
			// yields a rule for the base class, not for the derived class.
			RuleUniqueValue rule = new RuleUniqueValue(ID, ContextIDs, TargetProperty.DeclaringType);
			rule.PropertyName = TargetProperty.Name;
			if(!string.IsNullOrEmpty(foundObjectMessageFormat)) {
				rule.FoundObjectMessageFormat = foundObjectMessageFormat;
			}
			if(!string.IsNullOrEmpty(foundObjectMessagesSeparator)) {
				rule.FoundObjectMessagesSeparator = foundObjectMessagesSeparator;
			}
			// Unlike the strings, this is copied unconditionally, so an unset attribute passes its
			// default false to the rule.
			rule.CheckEmptyValue = checkEmptyValue;
			return rule;
		}
		public string FoundObjectMessagesSeparator { get { return foundObjectMessagesSeparator; } set { foundObjectMessagesSeparator = value; } }
		public string FoundObjectMessageFormat { get { return foundObjectMessageFormat; } set { foundObjectMessageFormat = value; } }
		public bool CheckEmptyValue { get { return checkEmptyValue; } set { checkEmptyValue = value; } }
	}
}
