namespace DevExpress.Persistent.Validation{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Collections.ObjectModel;
    #region RuleSet
    /// <summary>
    /// Represents a container which is intended to store and handle a set of IRule objects. It also allows you to store ValidationContext and IRuleSource objects that abstract the process of creating and acquiring rules. 
    /// </summary>
    public class RuleSet : IEnumerable<IRule>{
        private List<IRule> rules;
        private List<IRuleSource> sources;
        private ICollection<ValidationContext> cachedContexts;
        private int cachingCount;
        #region Events
        /// <summary>
        /// Enables you to prevent the IRule object list collection and dynamically create and append rules for a specific context.
        /// </summary>
        public event EventHandler<QueryRulesEventArgs> QueryRules;
        /// <summary>
        /// Fires when all validation rules have been checked.
        /// </summary>
        public event EventHandler<ValidationCompletedEventArgs> ValidationCompleted;
        /// <summary>
        /// Occurs before the list of IRule objects is cleared.
        /// </summary>
        public event EventHandler Clearing;
        /// <summary>
        /// Occurs after the list of IRule objects is cleared.
        /// </summary>
        public event EventHandler Cleared;
        #endregion
        #region Methods
        private void AddRule(IRule rule){
            // Null rules and rules already present (by the rule's own equality) are ignored, so
            // adding the same rule twice is harmless.
            if (rule == null || rules.Contains(rule)){
                return;
            }
            rules.Add(rule);
        }
        private List<IRule> CollectRules() {
            // Sources are asked to create rules on every call, so each call may return fresh rule
            // instances from sources; only directly added rules are shared between calls.
            List<IRule> collectedRules = new List<IRule>(rules);
            foreach (IRuleSource source in sources) {
                foreach (IRule rule in source.CreateRules()) {
                    collectedRules.Add(rule);
                    //In case the source doesn't override automatically generated names.
                    if (string.IsNullOrEmpty(rule.SourceName)) {
                        // The name is written onto the rule instance returned by the source.
                        rule.SourceName = source.Name;
                    }
                }
            }
            return collectedRules;
        }
        /// <summary>
        /// Calls nest: each CacheRules must be paired with one DropCache, and the cache is kept
        /// until the count returns to zero. GetContexts is called before the increment so the outer
        /// call computes the contexts once and inner calls reuse them.
        /// </summary>
        private void CacheRules(){
            cachedContexts = GetContexts();
            cachingCount++;
        }
        private void DropCache(){
            cachingCount--;
            // Only the outermost DropCache releases the cache.
            if (cachingCount == 0){
                cachedContexts.Clear();
                cachedContexts = null;
            }
        }
        //в GetRules могут приходить перечисленные через «;» ID контекстов. надо выделить из них отдельные ID.
        private ICollection<string> SplitContextIds(string contextIDs){
            List<string> ids = new List<string>();
            // Entries are trimmed, so "A; B" yields "A" and "B"; an empty string yields a single
            // empty ID.
            foreach (string id in contextIDs.Split(';')){
                ids.Add(id.Trim());
            }
            return ids;
        }
        private void OnValidationFailed(ValidationException exception){
            if (ValidationCompleted != null){
                ValidationCompleted(this, new ValidationCompletedEventArgs(exception));
            }
            // Subscribers see the exception before it is thrown, and it is always thrown
            // afterwards whatever the handlers do.
            throw exception;
        }
        private void OnValidationPassed() {
            if (ValidationCompleted != null){
                ValidationCompleted(this, new ValidationCompletedEventArgs(null));
            }
        }

        #endregion
        #region Ctors
        /// <summary>
        /// Initializes a new, empty instance of the RuleSet class. 
        /// </summary>
        public RuleSet() {
            rules = new List<IRule>();
            sources = new List<IRuleSource>();
        }
        #endregion
        #region Props
        /// <summary>
        /// Provides access to the rule set's IRule object collection, including the rules created by the added sources.
        /// </summary>
        public ReadOnlyCollection<IRule> Rules{
            get{ return CollectRules().AsReadOnly(); }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Adds elements to the collection of rules that are set to validate a business object.
        /// </summary>
        /// <param name="rules">An array of IRule objects to add to the collection.</param>
        public void Add(params IRule[] rules){
            AddRange(rules);
        }
        /// <summary>
        /// Appends the elements of the specified collection to the set.
        /// </summary>
        /// <param name="rules"> An <see cref="T:System.Collections.ICollection"></see> interface representing the collection to append to the set.</param>
        public void AddRange(IEnumerable<IRule> rules) {
            foreach (IRule rule in rules){
                AddRule(rule);
            }
        }
        /// <summary>
        /// Adds an IRuleSource object to be used in the rule set.
        /// </summary>
        /// <param name="source">An IRuleSource object.</param>
        public void AddSource(IRuleSource source){
            sources.Add(source);
        }
        /// <summary>
        /// Removes all IRule objects from the list.
        /// </summary>
        public void Clear(){
            if (Clearing!=null){
                Clearing(this, EventArgs.Empty);
            }
            rules.Clear();
            sources.Clear();
            // Clearing while a validation is running drops one caching level, so the pairing with
            // the running call's DropCache is affected.
            if (cachingCount > 0){
                DropCache();
            }
            if (Cleared!= null){
                Cleared(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Obtains context IDs which are stored in the collection of stored IRule objects and are not assigned to the query.
        /// </summary>
        /// <returns>Multiple validation contexts</returns>
        public ICollection<ValidationContext> GetContexts(){
            // While caching is active the same context list is returned, so rules added or sources
            // changed during a cached run are not seen.
            if (cachedContexts == null){
                List<ValidationContext> contexts = new List<ValidationContext>();
                ValidationContext destinedContext;
                foreach (IRule rule in CollectRules()) {
                    foreach (ValidationContext context in rule.Contexts){
                        // Contexts are merged by ID via ValidationContext.Equals; the first
                        // instance met for an ID becomes the shared one and collects every rule
                        // listing that ID.
                        destinedContext = contexts.Find(context.Equals);
                        if (destinedContext == null){
                            // The first instance's Rules list is emptied before reuse, which
                            // matters when the rule returns the same context instances across
                            // calls.
                            context.Rules.Clear();
                            contexts.Add(context);
                            destinedContext = context;
                        }
                        destinedContext.Rules.Add(rule);
                    }
                }
                return contexts;
            }
            else{
                return cachedContexts;
            }
        }
        /// <summary>
        /// Returns rules that are assigned to the specified context.
        /// </summary>
        /// <param name="target">The target object for validation.</param>
        /// <param name="contextIDs">A ;-separated string of IDs of contexts from which rules should be taken.</param>
        /// <returns>A collection of IRule objects that are assigned to the specified contexts.</returns>
        public ICollection<IRule> GetRules(object target, string contextIDs){
            if (QueryRules != null){
                // Raised before contexts are read, so handlers may add rules for this target; when
                // the cache is active those additions are not picked up.
                QueryRules(this, new QueryRulesEventArgs(target, contextIDs));
            }
            List<IRule> rulesOfTargetContexts=new List<IRule>();
            ICollection<string> ids = SplitContextIds(contextIDs);
            foreach (ValidationContext context in GetContexts()){
                // A context contributes only if its ID is listed and it accepts the target; a rule
                // in several requested contexts is added once.
                if ((ids.Contains(context.ID)) && (context.IsAcceptableTarget(target))){
                    foreach (IRule rule in context.Rules){
                        if (!rulesOfTargetContexts.Contains(rule)) {
                            rulesOfTargetContexts.Add(rule);
                        }
                    }
                }
            } 
            return rulesOfTargetContexts;
        }
        /// <summary>
        /// Finds an IRule object in the rules collection by its ID property.
        /// </summary>
        /// <param name="id">The ID of the rule to find.</param>
        /// <returns>An IRule interface or null (Nothing in Visual Basic) if the rule is not found.</returns>
        public IRule FindRule(string id){
            // Searches directly added rules only; rules produced by sources are not found.
            foreach (IRule rule in rules){
                if (rule.ID == id){
                    return rule;
                }
            }
            return null;
        }
        /// <summary>
        /// Determines whether the required object is valid for the specified context or contexts.
        /// </summary>
        /// <param name="target">The target object for validation.</param>
        /// <param name="contextIDs">A ;-separated string of IDs of contexts that should be validated.</param>
        /// <param name="result">A ValidationResult instance containing data describing a validation process if validation has failed, or null (Nothing in Visual Basic) if the object is valid.</param>
        /// <returns>True if the validation succeeded; otherwise - false.</returns>
        public bool IsValid(object target, string contextIDs, out ValidationResult result) {
            List<IRule> brokenRules = new List<IRule>();
            Dictionary<IRule, string> errorMessages = new Dictionary<IRule, string>();
            foreach (IRule rule in GetRules(target, contextIDs)){
                if (!rule.IsValid(target)){
                    brokenRules.Add(rule);
                    // Dictionary.Add throws if the same rule instance occurs twice, which GetRules
                    // prevents by de-duplicating.
                    errorMessages.Add(rule, rule.GetErrorMessage(target));
                }
            }
            // A result is created even on success, with an empty broken-rule list, although the
            // documentation above describes null.
            result = new ValidationResult(target, contextIDs, brokenRules.AsReadOnly(), errorMessages);
            return brokenRules.Count == 0;
        }
        /// <summary>
        /// Determines whether the specified object is valid for the passed validation context.
        /// </summary>
        /// <param name="target">The target object to check.</param>
        /// <param name="contextIDs">A ;-separated string of IDs of contexts that should be validated.</param>
        /// <returns>True if the system is valid for the passed validation context; otherwise, False.</returns>
        public bool IsValid(object target, string contextIDs) {
            ValidationResult result;
            return IsValid(target, contextIDs, out result);
        }
        /// <summary>
        /// Validates the specified object for the passed validation context, using the default error message provider.
        /// </summary>
        /// <param name="target">The object to be validated.</param>
        /// <param name="contextIDs">A ;-separated string of IDs of contexts that should be validated.</param>
        public void Validate(object target, string contextIDs) {
            Validate(target, contextIDs, ValidationException.DefaultMessageHandler);
        }
        /// <summary>
        /// Validates an object for the specified validation context, specifying a custom error message provider.
        /// </summary>
        /// <param name="target">The target object for validation.</param>
        /// <param name="contextIDs">A ;-separated string of IDs of contexts that should be validated.</param>
        /// <param name="messageHandler">An ErrorMessageHandler instance containing a method to handle formatting validation exception messages.</param>
        public void Validate(object target, string contextIDs, ErrorMessageHandler messageHandler) {
            ValidationResult result;
            if (!IsValid(target, contextIDs, out result)) {
                OnValidationFailed(new ValidationException(messageHandler, result));
            }
            else {
                OnValidationPassed();
            }
        }
        /// <summary>
        /// Determines whether all the objects in the collection are valid for the passed validation context.
        /// </summary>
        /// <param name="targets">The collection of target objects to check.</param>
        /// <param name="contextIDs">A ;-separated string of IDs of contexts that should be validated.</param>
        /// <returns>True if all the system are valid for the passed validation context; otherwise, False.</returns>
        public bool IsValidAll(IEnumerable targets, string contextIDs) {
            ValidationResult[] results;
            return IsValidAll(targets, contextIDs, out results);
        }
        /// <summary>
        /// Determines whether all the objects in the collection are valid for the passed validation context.
        /// </summary>
        /// <param name="targets">The collection of target objects to check.</param>
        /// <param name="contextIDs">A ;-separated string of IDs of contexts that should be validated.</param>
        /// <param name="results">An array of ValidationResult instances containing detailed information about validation errors or a null (Nothing in Visual Basic) value if validation is successful.</param>
        /// <returns>True if all the system are valid for the passed validation context; otherwise, False.</returns>
        public bool IsValidAll(IEnumerable targets, string contextIDs, out ValidationResult[] results) {
            bool valid = true;
            List<ValidationResult> errors = new List<ValidationResult>();
            // Caches contexts so that each target does not rebuild them; the finally block keeps
            // the caching count balanced if a rule throws.
            CacheRules();
            try {
                ValidationResult result;
                bool isValid;
                foreach (object target in targets) {
                    isValid = IsValid(target, contextIDs, out result);
                    if (!isValid) {
                        errors.Add(result);
                    }
                    // Every target is checked even after a failure, so the results hold all
                    // invalid objects.
                    valid &= isValid;
                }
            }
            finally {
                DropCache();
            }
            results = errors.ToArray();
            return valid;
        }
        /// <summary>
        /// Determines the validity of the specified objects, using the specified context and a message provider.
        /// </summary>
        /// <param name="targets">The collection of target objects to check.</param>
        /// <returns>A detailed validation result.</returns>
        public DetailedValidationResults TryValidateAll(IEnumerable targets) {
            List<ValidationResult> allResults = new List<ValidationResult>();
            List<string> targetIDs = new List<string>();
            CacheRules();
            try {
                foreach (ValidationContext context in GetContexts()) {
                    // Collects each context ID that accepts at least one target, once, in the
                    // order contexts are listed.
                    if (!targetIDs.Contains(context.ID)) {
                        foreach (object target in targets) {
                            if (context.IsAcceptableTarget(target)) {
                                targetIDs.Add(context.ID);
                                break;
                            }
                        }
                    }
                }
                // Validation runs per single context ID; the nested IsValidAll calls reuse the
                // outer cache through the caching count.
                foreach (string contextID in targetIDs) {
                    ValidationResult[] results;
                    IsValidAll(targets, contextID, out results);
                    allResults.AddRange(results);
                }
            }
            finally {
                DropCache();
            }
            return new DetailedValidationResults(targetIDs.AsReadOnly(), allResults);
        }
        /// <summary>
        /// Determines whether all the specified objects are valid for the passed validation context, using the default message provider.
        /// </summary>
        /// <param name="targets">The collection of target objects to check.</param>
        /// <param name="contextIDs">A ;-separated string of IDs of contexts that should be validated.</param>
        public void ValidateAll(System.Collections.IEnumerable targets, string contextIDs) {
            ValidateAll(targets, contextIDs, ValidationException.DefaultMessageHandler);
        }
        /// <summary>
        /// Determines whether all the specified objects are valid for the passed validation context, specifying a message provider.
        /// </summary>
        /// <param name="targets">A collection of target objects to check.</param>
        /// <param name="contextIDs">A ;-separated string of IDs of contexts that should be validated.</param>
        /// <param name="messageHandler">An ErrorMessageHandler instance containing a method to handle formatting validation exception messages.</param>
        public void ValidateAll(System.Collections.IEnumerable targets, string contextIDs, ErrorMessageHandler messageHandler) {
            ValidationResult[] results;
            if (!IsValidAll(targets, contextIDs, out results)) {
                OnValidationFailed(new ValidationException(messageHandler, results));
            }
            else {
                OnValidationPassed();
            }
        }
        #endregion
        #region IEnumerable<IRule> Members

        /// <summary>
        /// Returns an enumerator over all rules of the set, including the rules created by the added sources.
        /// </summary>
        public IEnumerator<IRule> GetEnumerator() {
            return CollectRules().GetEnumerator();
        }

        #endregion
        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return CollectRules().GetEnumerator();
        }

        #endregion
    }
    #endregion
}
