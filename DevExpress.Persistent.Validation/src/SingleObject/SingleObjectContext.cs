namespace DevExpress.Persistent.Validation.SingleObject {
    using System;
    /// <summary>
    /// A context that accepts the targets of its object type.
    /// </summary>
    public class SingleObjectContext : ValidationContext {
        private Type objectType;
        public SingleObjectContext(string id, Type objectType) : base(id) {
            this.objectType = objectType;
        }
        public Type ObjectType {
            get { return objectType; }
        }
        public override bool IsAcceptableTarget(object target) {
            return objectType.IsInstanceOfType(target);
        }
        /// <summary>
        /// Contexts of one ID for different object types stay apart, so a rule meets only the
        /// targets of its own type.
        /// </summary>
        public override bool Equals(ValidationContext other) {
            SingleObjectContext context = other as SingleObjectContext;
            return base.Equals(other) && (context == null || context.objectType == objectType);
        }
    }
    public enum ValueComparisonType {
        Equals,
        NotEquals,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual
    }
    public enum StringComparisonType {
        Equals,
        NotEquals,
        Contains,
        StartsWith,
        EndsWith
    }
}
