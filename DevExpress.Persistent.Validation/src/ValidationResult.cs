namespace DevExpress.Persistent.Validation{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using DevExpress.Persistent.Base;
    #region ValidationResult
    /// <summary>
    /// Represents validation process results for a target object and specify a 
    /// </summary>
    public class ValidationResult{
        private object target;
        private ReadOnlyCollection<IRule> brokenRules;
        private Dictionary<IRule, string> errorMessages;
        private string contextIDs;
        #region Methods
        /// <summary>
        /// Gets a human-readable error message about validation results.
        /// </summary>
        /// <param name="headerFormat">A string with formatting tags.</param>
        /// <param name="itemsSeparator">A string that will be used to mark list items. Set to an empty string not to show items marks. The default value is "\n - ".</param>
        /// <returns>The entire text of the error message.</returns>
        public string GetDescription(string headerFormat, string itemsSeparator){
            // Capacity is one header line plus one message per broken rule.
            List<string> list = new List<string>(brokenRules.Count + 1);
            list.Add(string.Format(headerFormat, ReflectionHelper.GetObjectDisplayText(target)));
            // Messages come from the dictionary values and are sorted alphabetically, so the
            // output order does not depend on rule evaluation order.
            List<string> messages=new List<string>(errorMessages.Values);
            messages.Sort();
            list.AddRange(messages);
            // The separator goes between all entries including after the header, so the default
            // gives "header\n - msg1\n - msg2"; with no broken rules only the header is returned.
            return string.Join(itemsSeparator, list.ToArray());
        }
        /// <summary>
        /// Gets a human-readable error message about validation results.
        /// </summary>
        /// <param name="headerFormat">A string with formatting tags.</param>
        /// <returns>The entire text of the error message.</returns>
        public string GetDescription(string headerFormat){
            return GetDescription(headerFormat, "\n - ");
        }
        /// <summary>
        /// Gets a human-readable error message about validation results, using display text for the specified object and the default message format.
        /// </summary>
        /// <returns>The entire text of the error message.</returns>
        public string GetDescription() {
            return GetDescription("Error on validation object '{0}'. Broken rules are:");
        }
        /// <summary>
        /// Returns the content of the error message for a broken rule.
        /// </summary>
        /// <param name="rule">An IRule instance, which represents a broken rule.</param>
        /// <returns>The error message for the broken rule.</returns>
        public string GetMessage(IRule rule){
            // Throws KeyNotFoundException for a rule that is not broken in this result, because
            // the dictionary holds only broken rules.
            return errorMessages[rule];
        }
        #endregion
        #region Props
        /// <summary>
        /// Gets the target object for which the validation was performed.
        /// </summary>
        public object Target{
            get{ return target; }
        }
        /// <summary>
        /// Gets a collection of broken IRule instances.
        /// </summary>
        public ReadOnlyCollection<IRule> BrokenRules{
            get { return brokenRules; }
        }
        /// <summary>
        /// Gets a string with the context IDs, for which validation results are stored by the current ValidationResult instance.
        /// </summary>
        public string ContextIDs{
            get { return contextIDs; }
        }
        #endregion
        /// <summary>
        /// Creates a new instance of ValidationResult for the specified target object with the specified validation context ID and a set of IRule instances.
        /// </summary>
        /// <param name="target">The object for which the validation is performed.</param>
        /// <param name="contextIDs">The ID of the validation context used during the validation.</param>
        /// <param name="brokenRules">A ReadOnlyCollection of IRule instances that are broken for the target object.</param>
        /// <param name="errorMessages">A dictionary containing error messages for rules that are broken for the target object.</param>
        public ValidationResult(object target, string contextIDs, ReadOnlyCollection<IRule> brokenRules, Dictionary<IRule, string> errorMessages){
            this.target=target;
            this.brokenRules=brokenRules;
            this.contextIDs=contextIDs;
            this.errorMessages=errorMessages;
        }
    }
    #endregion
    #region DetailedValidationResults
    /// <summary>
    /// Represents a container for detailed validation results of multiple validation processes.
    /// </summary>
    public class DetailedValidationResults{
        private ICollection<ValidationResult> items;
        private ReadOnlyCollection<string> availableContexts;
        #region Props
        /// <summary>
        /// Returns a read-only collection of context IDs that were used during validation.
        /// </summary>
        public ReadOnlyCollection<string> AvailableContexts{
            get { return availableContexts; }
        }
        #endregion
        #region Ctors
        /// <summary>
        /// Initiates a new instance of DetailedValidationResults with the specified contexts and results.
        /// </summary>
        /// <param name="availableContexts">A collection of validation context IDs used for the validation.</param>
        /// <param name="items">A collection of detailed results of the validation.</param>
        public DetailedValidationResults(ReadOnlyCollection<string> availableContexts, ICollection<ValidationResult> items){
            this.availableContexts=availableContexts;
            this.items=items;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Adds a detailed validation result to the validation results collection.
        /// </summary>
        /// <param name="item">A ValidationResult instance that contains a detailed validation result of validation for a specific target object and a validation context.</param>
        public void AddItem(ValidationResult item){
            items.Add(item);
        }
        /// <summary>
        /// Retrieves the validation results for the specified object and validation context.
        /// </summary>
        /// <param name="target">The object for which results should be retrieved.</param>
        /// <param name="contextId">The validation context ID for which the validation results are required.</param>
        /// <returns>The detailed validation result for the specified object and validation context. Null (Nothing if a validation result meeting the specified criteria is not found.</returns>
        public ValidationResult GetResult(object target, string contextId){
            foreach(ValidationResult item in items){
                // Target is compared by reference and the context string by exact match, so a
                // result stored for "A;B" is not found by asking for "A".
                if ((item.Target==target) && (item.ContextIDs==contextId)){
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns all validation results for a specific object
        /// </summary>
        /// <param name="target">The object for which the validation was performed.</param>
        /// <returns>An array of validation results for different validation contexts used during validation of the specified object.</returns>
        public ValidationResult[] GetResults(object target){
            List<ValidationResult> results = new List<ValidationResult>();
            foreach (ValidationResult item in items){
                // Reference comparison: an equal but distinct object does not match.
                if (item.Target == target){
                    results.Add(item);
                }
            }
            return results.ToArray();
        }
        /// <summary>
        /// Retrieves all validation results for the specified validation context.
        /// </summary>
        /// <param name="contextId">The validation context ID for which the validation results are required.</param>
        /// <returns>An array of validation results of validation for multiple objects in the specified validation context.</returns>
        public ValidationResult[] GetResults(string contextId){
            List<ValidationResult> results = new List<ValidationResult>();
            foreach(ValidationResult item in items){
                // Exact string match on the stored context string, with no splitting on ';'.
                if (item.ContextIDs == contextId){
                    results.Add(item);
                }
            }
            return results.ToArray();
        }
        #endregion
    }
    #endregion
}
