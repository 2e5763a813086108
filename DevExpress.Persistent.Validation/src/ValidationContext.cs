namespace DevExpress.Persistent.Validation{
    using System;
    using System.Collections.Generic;
    #region ValidationContext
    /// <summary>
    /// Represents the base strategy to assert the validity of a list of IRule objects of a particular context. 
    /// </summary>
    public abstract class ValidationContext:IEquatable<ValidationContext>{
        /// <summary>
        /// Holds the rules grouped under this context. RuleSet.GetContexts clears and refills this
        /// list when it merges contexts from several rules, so its content is rebuilt on each
        /// uncached GetContexts call.
        /// </summary>
        private List<IRule> rules;
        private string id;
        #region Methods
        /// <summary>
        /// Checks the validity of the target so that the IRule object will have the opportunity to validate it.
        /// </summary>
        /// <param name="target">The target object to validate.</param>
        /// <returns>True, if the context can validate the given target object.</returns>
        public abstract bool IsAcceptableTarget(object target);
        #endregion
        #region Ctors
        /// <summary>
        /// Creates a context with the given unique ID.
        /// </summary>
        /// <param name="id">The context identifier string. This string must be unique across the entire context collection or rule set.</param>
        protected ValidationContext(string id){
            this.id=id;
            this.rules=new List<IRule>();
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets the unique ID of the context.
        /// </summary>
        public String ID{
            get { return id; }
        }
        /// <summary>
        /// Gets the collection of IRule objects used by the context.
        /// </summary>
        public ICollection<IRule> Rules{
            get { return rules; }
        }
        /// <summary>
        /// Gets the full name of the context. Normally the full name text differs from the text of the Id property when the source of rules belongs to more than one source.
        /// </summary>
        public virtual String FullName{
            get { return id; }
        }
        #endregion
        #region IEquatable<ValidationContext> Members
        /// <summary>
        /// Compares the context to another object of the ValidationContext type to find out if the contexts are the same.
        /// </summary>
        /// <param name="other">The context to compare with.</param>
        /// <returns>True, if the contexts are the same; otherwise, False.</returns>
        public virtual bool Equals(ValidationContext other) {
            // Equality is by ID only, so two context instances of different subclasses with the
            // same ID count as the same context when RuleSet merges them. Passing null throws a
            // NullReferenceException rather than returning false.
            return other.id==id;
        }
        #endregion
    }
    #endregion
}
