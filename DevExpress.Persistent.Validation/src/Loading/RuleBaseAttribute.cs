namespace DevExpress.Persistent.Validation.Loading{
    using System;
    /// <summary>
    /// Represents a base attribute class to decorate 
    /// </summary>
    public abstract class RuleBaseAttribute : Attribute{
        private bool isRestricted;
        private string contextIDs;
        private string description;
        private Predicate<string> canUseId;
        private string id;
        #region Methods
        /// <summary>
        /// Override this method to return strictly typed rule which corresponds to the target element.
        /// </summary>
        /// <returns>The component that is created by the method implementation.</returns>
        protected abstract RuleBase CreateBaseRule();
        /// <summary>
        /// Override this property to return the source name assigned to created rules that have no source name of their own.
        /// </summary>
        protected abstract string SourceName{
            get;
        }
        /// <summary>
        /// Creates the rule described by the attribute.
        /// </summary>
        /// <returns>The created rule.</returns>
        public RuleBase CreateRule(){
            return CreateRule(null);
        }
        /// <summary>
        /// Creates the rule described by the attribute, using the given predicate while the rule is being created.
        /// </summary>
        /// <param name="canUseId">A predicate that tells whether a rule ID can be used.</param>
        /// <returns>The created rule.</returns>
        public RuleBase CreateRule(Predicate<string> canUseId){
            // The predicate is kept only for the duration of CreateBaseRule, so derived classes
            // can consult it while building the rule; the finally block resets it so a later call
            // without a predicate never sees a stale one.
            this.canUseId=canUseId;
            try{
                RuleBase rule=CreateBaseRule();
                // A rule that already carries its own source name keeps it; only an empty or null
                // one is replaced by the attribute's SourceName.
                if (string.IsNullOrEmpty(rule.SourceName)){
                    rule.SourceName=SourceName;
                }
                // An empty or null description leaves the rule's own description in place, so an
                // attribute created with "" does not blank out a default message.
                if (!string.IsNullOrEmpty(description)){
                    rule.Description=description;
                }
                // IsRestricted is always copied, unlike the two values above, so the attribute's
                // setting wins even when it is false.
                rule.IsRestricted=isRestricted;
                return rule;
            }
            finally{
                this.canUseId=null;
            }
        }
        #endregion
        #region Ctors
        /// <summary>
        /// Creates the base attribute and initializes it by general required parameters.
        /// </summary>
        /// <param name="id">The rule unique identifier. Set to an empty string to create unique IDs automatically.</param>
        /// <param name="contextIDs">The semicolon separated list of context IDs in which the rule will be used.</param>
        /// <param name="description">The string that will be used as a hardcoded error message by rule when validation failed.</param>
        protected RuleBaseAttribute(string id, string contextIDs, string description){
            this.id=id;
            this.contextIDs=contextIDs;
            this.description=description;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets the string that is initialized through the base attribute ctor and specifies in which contexts the target rule will be used. Multiple IDs are semicolon separated.
        /// </summary>
        public string ContextIDs{
            get { return contextIDs; }
        }
        /// <summary>
        /// Specifies whether or not the target rule overrides or restricts the description that is initialized through the base attribute ctor/
        /// </summary>
        public bool IsRestricted{
            get { return isRestricted; }
            set { isRestricted = value; }
        }
        /// <summary>
        /// Gets or sets the string that is initialized through the base attribute ctor and used as a hardcoded error message by a rule when validation failed. 
        /// </summary>
        public string Description{
            get { return description; }
            set{ description=value; }
        }
        /// <summary>
        /// Gets the string that is initialized through the base attribute ctor and used as a unique identification used to distinguish the target rule from other rules.
        /// </summary>
        public string ID{
            get { return id; }
        }
        #endregion
    }
}
