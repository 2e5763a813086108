namespace DevExpress.Persistent.Validation{
    using System;
    using System.Collections.Generic;
    #region ErrorMessageHandler
    /// <summary>
    /// Represents a method that handles formatting validation exception messages.
    /// </summary>
    /// <param name="results">An array of validation results containing detailed information about the validation process that have failed</param>
    /// <returns>Returns the validation exception message.</returns>
    public delegate string ErrorMessageHandler(ICollection<ValidationResult> results);
    #endregion
    #region ValidationException
    /// <summary>
    /// Represents validation exceptions thrown by the RuleSet.ValidateAll method when the validation fails.
    /// </summary>
    public class ValidationException : Exception{
        private ValidationResult[] results;
        #region Methods
        /// <summary>
        /// Joins each result's default description with newlines; an empty results collection
        /// yields an empty message.
        /// </summary>
        private static string GetMessage(ICollection<ValidationResult> results){
            List<string> lines = new List<string>();
            foreach (ValidationResult result in results){
                lines.Add(result.GetDescription());
            }
            return string.Join("\n", lines.ToArray());
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets the default validation exception message handler used when the message handler is not passed to the ValidationException constructor invoked during validation.
        /// </summary>
        public static ErrorMessageHandler DefaultMessageHandler{
            get{ return new ErrorMessageHandler(GetMessage); }
        } 
        #endregion
        #region Ctors
        /// <summary>
        /// Initializes a new instance of this class with the specified value of the detail error message.
        /// </summary>
        /// <param name="message">The detail error message.</param>
        /// <param name="results">Validation results used to calculate the exception message.</param>
        public ValidationException(string message, params ValidationResult[] results) : base(message) {
            this.results = results;
        }
        /// <summary>
        /// Initializes a new instance of this class with the specified value of the detail error message, the specified message handler, and the specified validation data.
        /// </summary>
        /// <param name="messageHandler">The handler that formats the exception message.</param>
        /// <param name="results">Validation results used to calculate the exception message.</param>
        public ValidationException(ErrorMessageHandler messageHandler, params ValidationResult[] results) : this(messageHandler(results), results) { }
        /// <summary>
        /// Creates an instance of this class with the specified validation results.
        /// </summary>
        /// <param name="results">Validation results used to calculate the exception message.</param>
        public ValidationException(params ValidationResult[] results) : this(DefaultMessageHandler, results) {  }
        #endregion
        #region Properties
        /// <summary>
        /// ReadOnly property containing validation results used to calculate the exception message.
        /// </summary>
        public ValidationResult[] Results {
            get { return results; }
        }

        #endregion
   }
    #endregion
}
