/*
 * Abstract validation rule that pairs a fixed ID with a description, a source name and a
 * restriction flag. Subclasses supply the actual check through IsValidInternal and the contexts
 * through Contexts. IsValid then inverts the check's result when the rule is restricted.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Xpo;
namespace DevExpress.Persistent.Validation {
    public abstract class RuleBase : IRule {
        /// <summary>
        /// One shared empty list that is returned by UsedProperties when a subclass does not
        /// override it.
        /// </summary>
        protected static readonly ReadOnlyCollection<string> EmptyStringCollection = new List<string>().AsReadOnly();

        private bool isRestricted;
        private string id;
        private string description;
        private string sourceName;

        protected abstract bool IsValidInternal(object target);

        protected RuleBase(string id) {
            this.id = id;
        }

        protected virtual string GetDefaultDescription() {
            return null;
        }
        
        public bool IsRestricted {
            get { return isRestricted; }
            set { isRestricted = value; }
        }
        public bool IsValid(object target) {
            // Not restricted: true stays true and false stays false. Restricted: the result is
            // inverted, so a target that fails IsValidInternal counts as valid, and one that
            // passes counts as invalid.
            return IsValidInternal(target) == !isRestricted; 
        }
        public abstract ReadOnlyCollection<ValidationContext> Contexts { get; }
        public virtual string GetErrorMessage(object target) {
            return Description;
        }
        public virtual ReadOnlyCollection<string> UsedProperties {
            get { return EmptyStringCollection; }
        }
        public virtual string Description {
            get {
                // A null or empty stored description falls back to GetDefaultDescription. That
                // method returns null unless it is overridden, so GetErrorMessage may return null.
                return !string.IsNullOrEmpty(description) ? description : GetDefaultDescription();
            }
            set { description = value; }
        }
        public virtual string SourceName {
            get { return sourceName; }
            set { sourceName = value; }
        }
        public string ID {
            get { return id; }
        }
    }
}
