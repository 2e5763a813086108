namespace DevExpress.Persistent.Validation{
    using System;
    using Loading;
    /// <summary>
    /// Allows you to apply the CodeRule to a class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple=false)]
    public class CodeRuleAttribute : RuleClassBaseAttribute{
        #region Methods
        /// <summary>
        /// Creates a CodeRule from the current CodeRuleAttribute instance.
        /// </summary>
        /// <returns>A CodeRule that has the same settings as the CodeRuleAttribute.</returns>
        protected override RuleBase CreateBaseRule(){
            // The rule type is taken from the decorated class itself, which therefore must derive
            // from RuleBase and have a public parameterless constructor; otherwise the cast or
            // Activator.CreateInstance throws.
            return (RuleBase)Activator.CreateInstance(TargetClass);
        }
        #endregion
        #region Ctors
        /// <summary>
        /// Creates a new instance of the CodeRuleAttribute.
        /// </summary>
        public CodeRuleAttribute() : base("","","") {
        }
        #endregion
    }
}
