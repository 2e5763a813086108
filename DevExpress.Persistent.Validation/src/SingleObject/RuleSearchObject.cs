namespace DevExpress.Persistent.Validation.SingleObject {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using DevExpress.Data.Filtering;
    using DevExpress.Persistent.Base;
    using DevExpress.Xpo;
    using DevExpress.Xpo.Helpers;
    /// <summary>
    /// Searches the target's session for the LooksFor objects that fit the criteria, where
    /// '@Name' stands for the target's Name value.
    /// </summary>
    public abstract class RuleSearchObject : RuleSingleObject {
        private static readonly Regex TargetValue = new Regex(@"'@([\w.]+)'");
        private string criteria;
        private bool includeSelf;
        private Type looksFor;
        private string foundObjectMessageFormat = "'{0}'";
        private string foundObjectMessagesSeparator = ", ";
        protected abstract bool IsValidInternal(IXPSimpleObject target);
        protected override bool IsValidInternal(object target) {
            return IsValidInternal((IXPSimpleObject)target);
        }
        protected RuleSearchObject(string id, string contextIDs, Type objectType) : base(id, contextIDs, objectType) {
            looksFor = objectType;
        }
        /// <summary>
        /// The objects found; the target itself only with IncludeSelf.
        /// </summary>
        protected IList FindObjects(IXPSimpleObject target) {
            List<object> values = new List<object>();
            string parameterized = TargetValue.Replace(criteria, delegate(Match match) {
                values.Add(CriteriaEvaluator.Evaluate(target, new OperandProperty(match.Groups[1].Value)));
                return "?";
            });
            ArrayList found = new ArrayList(target.Session.GetObjects(looksFor, CriteriaOperator.Parse(parameterized, values.ToArray())));
            if(!includeSelf) {
                found.Remove(target);
            }
            return found;
        }
        protected bool IsSerchedObjectsExist(IXPSimpleObject target) {
            return FindObjects(target).Count > 0;
        }
        /// <summary>
        /// The description, followed by the objects found, each in FoundObjectMessageFormat.
        /// </summary>
        public override string GetErrorMessage(object target) {
            List<string> found = new List<string>();
            foreach(object foundObject in FindObjects((IXPSimpleObject)target)) {
                found.Add(string.Format(foundObjectMessageFormat, ReflectionHelper.GetObjectDisplayText(foundObject)));
            }
            return found.Count == 0 ? Description : Description + ". Found objects: " + string.Join(foundObjectMessagesSeparator, found.ToArray());
        }
        protected string Criteria {
            get { return criteria; }
            set { criteria = value; }
        }
        protected bool IncludeSelf {
            get { return includeSelf; }
            set { includeSelf = value; }
        }
        protected Type LooksFor {
            get { return looksFor; }
            set { looksFor = value; }
        }
        public string FoundObjectMessageFormat {
            get { return foundObjectMessageFormat; }
            set { foundObjectMessageFormat = value; }
        }
        public string FoundObjectMessagesSeparator {
            get { return foundObjectMessagesSeparator; }
            set { foundObjectMessagesSeparator = value; }
        }
    }
    /// <summary>
    /// No other object of the type has the same value; an empty value is checked only with
    /// CheckEmptyValue.
    /// </summary>
    public class RuleUniqueValue : RuleSearchObject {
        private string propertyName;
        private bool checkEmptyValue;
        protected override string GetDefaultDescription() {
            return string.Format("The {0} value must be unique", propertyName);
        }
        protected override bool IsValidInternal(IXPSimpleObject target) {
            object value = target.GetType().GetProperty(propertyName).GetValue(target, null);
            if(!checkEmptyValue && (value == null || value.ToString() == string.Empty)) {
                return true;
            }
            Criteria = string.Format("[{0}] == '@{0}'", propertyName);
            return !IsSerchedObjectsExist(target);
        }
        public RuleUniqueValue(string id, string contextIDs, Type objectType) : base(id, contextIDs, objectType) { }
        public string PropertyName {
            get { return propertyName; }
            set { propertyName = value; }
        }
        public bool CheckEmptyValue {
            get { return checkEmptyValue; }
            set { checkEmptyValue = value; }
        }
    }
}
