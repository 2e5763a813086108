namespace DevExpress.Persistent.Validation.SingleObject{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.Collections;
    #region RuleSingleObject
    public abstract class RuleSingleObject:RuleBase{
        private string contextIDs;
        private Type objectType;
        protected RuleSingleObject(string id, string contextIDs, Type objectType):base(id){
            this.contextIDs=contextIDs;
            this.objectType = objectType;
        }
        /// <summary>
        /// Loads IDs of validation contexts to which this rule belongs.
        /// </summary>
        public string ContextIDs {
            get { return contextIDs; }
        }
        /// <summary>
        /// Gets the type of objects to which the rule applies.
        /// </summary>
        public Type ObjectType {
            get { return objectType; }
        }
        /// <summary>
        /// Gets the validation contexts to which this rule belongs.
        /// </summary>
        public override ReadOnlyCollection<ValidationContext> Contexts {
            get {
                // Context IDs are split on ';' and trimmed; a fresh SingleObjectContext per ID is
                // built on each access, all bound to the rule's object type.
                ICollection<string> separatedContextIDs=contextIDs.Split(';');
                List<ValidationContext> contexts=new List<ValidationContext>(separatedContextIDs.Count);
                Type currentObjectType=ObjectType;
                foreach (string currentContextID in separatedContextIDs) {
                    contexts.Add(new SingleObjectContext(currentContextID.Trim(), currentObjectType));
                }
                return contexts.AsReadOnly();
            }
        }
    }
    #endregion
    #region RulePropertyValue
    #region RulePropertyValue
    /// <summary>
    /// Provides members to check property values of business objects.
    /// </summary>
    public abstract class RulePropertyValue : RuleSingleObject {
        private PropertyInfo property;
        protected RulePropertyValue(string id, PropertyInfo property, string contextIDs, Type objectType)
            : base(id, contextIDs, objectType) {
            // The property must be declared on the object type or one of its base types, so
            // reading it from the target works.
            if (!property.DeclaringType.IsAssignableFrom(objectType)) {
                throw new ArgumentException(string.Format("Can't instantiate RulePropertyValue for property of class {0}. Property {1} declared in incompatible class ({2})", objectType, property.Name, property.DeclaringType));
            }
            this.property = property;
        }
        /// <summary>
        /// Attempts to convert the given string value to the property type.
        /// </summary>
        protected bool TryParsePropertyValue(string valueString, ref object value){
            try{
                // Uses Convert.ChangeType with the current culture; any conversion failure leaves
                // value untouched and returns false.
                value=Convert.ChangeType(valueString, Property.PropertyType);
                return true;
            }
            catch{
                return false;
            }
        }
        /// <summary>
        /// Loads the reference to reflection information which represents the business object property used to store the reference for the underlying object.
        /// </summary>
        public PropertyInfo Property{
            get { return property; }
        }
        /// <summary>
        /// Returns an array of business object's property names that are used in the rule.
        /// </summary>
        public override ReadOnlyCollection<string> UsedProperties {
            get {
                string[] propertyNames = new string[] { property.Name };
                return new ReadOnlyCollection<string>(propertyNames);
            }
        }
        #endregion
    }
    #region RulePropertyValue<ValueType>
    /// <summary>
    /// Provides members to check property values of business objects with the specified value type.
    /// </summary>
    /// <typeparam name="TPropertyValue">Property value type.</typeparam>
    public abstract class RulePropertyValue<TPropertyValue> : RulePropertyValue {
        protected abstract bool IsValueValid(TPropertyValue value);
        protected RulePropertyValue(string id, PropertyInfo property, string contextIDs, Type objectType)
            : base(id, property, contextIDs, objectType){
            // The property type must be assignable to TPropertyValue so the cast in
            // IsValidInternal succeeds.
            if (!typeof(TPropertyValue).IsAssignableFrom(property.PropertyType)){
                string message = "Can't instantiate {0} for property {1} of class {2}. Property must return {3} or any successor of it.";
                throw new ArgumentException(string.Format(message, GetType().Name, property.Name, objectType, typeof(TPropertyValue)));
            }
        }
        /// <summary>
        /// Without an explicit object type the rule applies to the property's declaring type.
        /// </summary>
        protected RulePropertyValue(string id, PropertyInfo property, string contextIDs) : this(id, property, contextIDs, property.DeclaringType) { }
        protected override bool IsValidInternal(object target) {
            // A null value passes through the cast for reference types; a value-type
            // TPropertyValue with a null value would throw.
            return IsValueValid((TPropertyValue)Property.GetValue(target, null));
        }
    }
    #endregion
    #endregion
    #region RULEREQUIREDFIELD
    /// <summary>
    /// Allows checking attribute values.
    /// </summary>
    public class RuleRequiredField:RulePropertyValue<object> {
        protected override bool IsValueValid(object value) {
            // Null or a value whose ToString is empty counts as missing, so an empty string fails.
            if(value == null || value.ToString() == string.Empty) 
                return false;
            // DateTime.MinValue is treated as an unset date.
            if(value is DateTime)
                return ((DateTime)value) != DateTime.MinValue;
            IEnumerable list = value as IEnumerable;
            // Enumerables, other than strings already handled above, are valid only if they yield
            // at least one item; non-enumerable values pass.
            return list==null || list.GetEnumerator().MoveNext();
        }
        protected override string GetDefaultDescription() {
            return string.Format("{0} must not be empty", Property.Name);
        }
        public RuleRequiredField(string id, PropertyInfo property, string contextIDs)
            : base(id, property, contextIDs) { }

        public RuleRequiredField(string id, PropertyInfo property, string contextIDs, Type objectType) : base(id, property, contextIDs, objectType) { }
    }
    
    #endregion
    #region RuleValueComparisonAttribute
    /// <summary>
    /// RULEVALUECOMPARISON
    /// </summary>
    public class RuleValueComparison : RulePropertyValue<IComparable> {
        private ValueComparisonType operatorType;
        private object rightOperand;
        private string GetOperatorDescription() {
            switch (operatorType) {
                case ValueComparisonType.Equals:
                    return "be equal to";
                case ValueComparisonType.GreaterThan:
                    return "be greater than";
                case ValueComparisonType.GreaterThanOrEqual:
                    return "be greater than or equal to";
                case ValueComparisonType.LessThan:
                    return "be less than";
                case ValueComparisonType.LessThanOrEqual:
                    return "be less than or equal to";
                case ValueComparisonType.NotEquals:
                    return "not be equal to";
            }
            return string.Empty;
        }
        protected override bool IsValueValid(IComparable value) {
            // A null value never satisfies any comparison, even NotEquals.
            if (value != null) {
                switch (operatorType) {
                    case ValueComparisonType.Equals:
                        // CompareTo is called on the property value, so RightOperand must be of a
                        // type that value accepts, or CompareTo may throw ArgumentException.
                        return ((value.CompareTo(rightOperand) == 0));
                    case ValueComparisonType.GreaterThan:
                        return ((value.CompareTo(rightOperand) > 0));
                    case ValueComparisonType.GreaterThanOrEqual:
                        return ((value.CompareTo(rightOperand) >= 0));
                    case ValueComparisonType.LessThan:
                        return ((value.CompareTo(rightOperand) < 0));
                    case ValueComparisonType.LessThanOrEqual:
                        return ((value.CompareTo(rightOperand) <= 0));
                    case ValueComparisonType.NotEquals:
                        return !((value.CompareTo(rightOperand) == 0));
                }
            }
            // An operator not listed above also makes the value invalid.
            return false;
        }
        protected override string GetDefaultDescription() {
            return string.Format("{0} must {1} {2}", Property.Name, GetOperatorDescription(), rightOperand);
        }
        public RuleValueComparison(string id, PropertyInfo property, string contextIDs)
            : base(id, property, contextIDs) { }

        public RuleValueComparison(string id, PropertyInfo property, string contextIDs, Type objectType) : base(id, property, contextIDs, objectType) { }
        public bool TryParseRightOperand(string value) {
            return TryParsePropertyValue(value, ref rightOperand);
        }
        public object RightOperand {
            get { return rightOperand; }
            set { rightOperand = value; }
        }
        public ValueComparisonType OperatorType {
            get { return operatorType; }
            set { operatorType = value; }
        }
    }
    public sealed class RuleValueComparisonAttribute : DevExpress.Persistent.Validation.Loading.RulePropertyBaseAttribute {
        private ValueComparisonType operatorType;
        private object rightOperand;
        protected override RuleBase CreateBaseRule() {
            RuleValueComparison rule = new RuleValueComparison(ID, TargetProperty, ContextIDs);
            rule.OperatorType = operatorType;
            rule.RightOperand = rightOperand;
            return rule;
        }
        public RuleValueComparisonAttribute(string id, string contextIDs, ValueComparisonType operatorType, object rightOperand, string description)
            : base(id, contextIDs, description) {
            this.operatorType = operatorType;
            this.rightOperand = rightOperand;
        }
    }
    #endregion
    #region RuleRangeAttribute
    public class RuleRange : RulePropertyValue<IComparable> {
        private object minimumValue;
        private object maximumValue;
        protected override bool IsValueValid(IComparable value) {
            // Both bounds are inclusive: with minimum 1 and maximum 10, the values 1 and 10 pass,
            // 0 and 11 fail. A null value fails.
            return ((value != null) && (value.CompareTo(minimumValue) >= 0) && (value.CompareTo(maximumValue) <= 0));
        }
        protected override string GetDefaultDescription() {
            return string.Format("{0} must be within the bounds from {1} to {2}", Property.Name, minimumValue, maximumValue);
        }
        public RuleRange(string id, PropertyInfo property, string contextIDs)
            : base(id, property, contextIDs) { }

        public RuleRange(string id, PropertyInfo property, string contextIDs, Type objectType) : base(id, property, contextIDs, objectType) { }
        public bool TryParseMinimumValue(string value) {
            return TryParsePropertyValue(value, ref minimumValue);
        }
        public bool TryParseMaximumValue(string value) {
            return TryParsePropertyValue(value, ref maximumValue);
        }
        public object MinimumValue {
            get { return minimumValue; }
            set { minimumValue = value; }
        }
        public object MaximumValue {
            get { return maximumValue; }
            set { maximumValue = value; }
        }
    }

    public sealed class RuleRangeAttribute : DevExpress.Persistent.Validation.Loading.RulePropertyBaseAttribute {
        private object minimumValue;
        private object maximumValue;
        protected override RuleBase CreateBaseRule() {
            RuleRange rule = new RuleRange(ID, TargetProperty, ContextIDs);
            rule.MaximumValue = maximumValue;
            rule.MinimumValue = minimumValue;
            return rule;
        }
        public RuleRangeAttribute(string id, string contextIDs, object minimumValue, object maximumValue, string description)
            : base(id, contextIDs, description) {
            this.minimumValue = minimumValue;
            this.maximumValue = maximumValue;
        }
    }
    #endregion
    #region RuleStringComparison
    #region RuleStringComparison
    public class RuleStringComparison : RulePropertyValue<string> {
        private StringComparisonType operatorType;
        private string operandValue;
        private bool ignoreCase;
        private string GetCased(string source){
            // Null is treated as an empty string, so a null value with Equals and an empty or null
            // operand passes.
            if (source == null){
                return string.Empty;
            }
            if (ignoreCase){
                // ToLower uses the current culture, so case-insensitive results can vary with
                // culture.
                return source.ToLower();
            }
            else{
                return source;
            }
        }
        private string GetOperatorDescription() {
            switch (operatorType) {
                case StringComparisonType.Contains:
                    return "contains";
                case StringComparisonType.EndsWith:
                    return "ends with";
                case StringComparisonType.Equals:
                    return "be equal to";
                case StringComparisonType.NotEquals:
                    return "not be equal to";
                case StringComparisonType.StartsWith:
                    return "starts with";
            }
            return string.Empty;
        }
        protected override bool IsValueValid(string value) {

            string operandString = GetCased(operandValue);
            string valueString = GetCased(value);
            switch (operatorType) {
                case StringComparisonType.Contains:
                    // With an empty operand, Contains, StartsWith and EndsWith always succeed.
                    return valueString.Contains(operandString);
                case StringComparisonType.EndsWith:
                    return valueString.EndsWith(operandString);
                case StringComparisonType.Equals:
                    return valueString.Equals(operandString);
                case StringComparisonType.NotEquals:
                    return !valueString.Equals(operandString);
                case StringComparisonType.StartsWith:
                    return valueString.StartsWith(operandString);
                default:
                    return false;
            }
        }
        protected override string GetDefaultDescription() {
            return string.Format("{0} must {1} '{2}'", Property.Name, GetOperatorDescription(), operandValue);
        }
        public RuleStringComparison(string id, PropertyInfo property, string contextIDs)
            : base(id, property, contextIDs) { }
        public RuleStringComparison(string id, PropertyInfo property, string contextIDs, Type objectType) : base(id, property, contextIDs, objectType) { }
        public StringComparisonType OperatorType {
            get { return operatorType; }
            set { operatorType = value; }
        }
        public string OperandValue {
            get { return operandValue; }
            set { operandValue = value; }
        }
        public bool IgnoreCase {
            get { return ignoreCase; }
            set { ignoreCase = value; }
        }
    }
    #endregion
    #endregion
}
