/*
 * Base for class attributes that build RuleSearchObject rules. CreateBaseRule gets a rule from the
 * subclass through CreateRuleSearchObject, then copies the message format and separator onto it. A
 * null or empty setting is skipped, so the rule keeps the value it was created with instead of
 * being blanked.
 */
namespace DevExpress.Persistent.Validation.SingleObject {
	public abstract class RuleSearchObjectAttribute : Loading.RuleClassBaseAttribute {
		private string foundObjectMessagesSeparator;
		private string foundObjectMessageFormat;
		/// <summary>
		/// The returned rule must not be null, because CreateBaseRule sets properties on it without
		/// a check.
		/// </summary>
		protected abstract RuleSearchObject CreateRuleSearchObject();
		protected override RuleBase CreateBaseRule() {
			RuleSearchObject rule = CreateRuleSearchObject();
			if(!string.IsNullOrEmpty(foundObjectMessageFormat)) {
				rule.FoundObjectMessageFormat = foundObjectMessageFormat;
			}
			if(!string.IsNullOrEmpty(foundObjectMessagesSeparator)) {
				rule.FoundObjectMessagesSeparator = foundObjectMessagesSeparator;
			}
			return rule;
		}
		protected RuleSearchObjectAttribute(string id, string contextIDs, string description) : base(id, contextIDs, description) { }
		public string FoundObjectMessagesSeparator {
			get { return foundObjectMessagesSeparator; }
			set { foundObjectMessagesSeparator = value; }
		}
		public string FoundObjectMessageFormat {
			get { return foundObjectMessageFormat; }
			set { foundObjectMessageFormat = value; }
		}
	}
}
