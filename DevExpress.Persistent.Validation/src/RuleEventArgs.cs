namespace DevExpress.Persistent.Validation{
    using System;
    #region QueryRulesEventArgs
    /// <summary>
    /// Represents data for the RuleSet.QueryRules event.
    /// </summary>
    public class QueryRulesEventArgs : EventArgs {
        private string contextIDs;
        private object target;
        #region Props
        /// <summary>
        /// Returns a string of context IDs of ValidationContext instances for which validation rules will be retrieved by the current RuleSet.QueryRules event.
        /// </summary>
        public string ContextIDs{
            get { return contextIDs; }
        }
        /// <summary>
        /// Returns the target object for which the RuleSet.QueryRules event is occurring.
        /// </summary>
        public object Target{
            get { return target; }
        }
        #endregion
        #region Ctors
        /// <summary>
        /// Creates a new instance of QueryRulesEventArgs.
        /// </summary>
        /// <param name="target">The target object for the validation process.</param>
        /// <param name="contextIDs">A string of context IDs of ValidationContext instances for which validation rules will be retrieved.</param>
        public QueryRulesEventArgs(object target, string contextIDs){
            this.contextIDs=contextIDs;
            this.target=target;
        }
        #endregion
    }
    #endregion
    #region ValidationCompletedEventArgs
    /// <summary>
    /// Represents data for the RuleSet.ValidationCompleted event.
    /// </summary>
    public class ValidationCompletedEventArgs : EventArgs{
        private ValidationException exception;
        #region Ctors
        /// <summary>
        /// Initializes a new instance of the ValidationCompletedEventArgs class.
        /// </summary>
        /// <param name="exception">Validation exception instance with detailed validation results or null (Nothing in Visual Basic) if validation passed.</param>
        public ValidationCompletedEventArgs(ValidationException exception) : base(){
            this.exception = exception;
        }
        #endregion
        #region Prop
        /// <summary>
        /// Returns validation exception instance with detailed validation results. Returns null (Nothing in Visual Basic) if validation succeeded.
        /// </summary>
        public ValidationException Exception {
            get { return exception; }
        }
        /// <summary>
        /// Returns True if validation was successful. Returns False if validation failed.
        /// </summary>
        public bool Successful{
            // Success is defined purely by the absence of an exception; the event args hold no
            // other outcome data.
            get{ return exception==null; }
        }
        #endregion
    }
    #endregion
}
