namespace DevExpress.Persistent.Validation {
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    /// <summary>
    /// A rule checks a target object in the contexts it belongs to.
    /// </summary>
    public interface IRule {
        string ID { get; }
        ReadOnlyCollection<ValidationContext> Contexts { get; }
        bool IsValid(object target);
        string GetErrorMessage(object target);
        string Description { get; }
        string SourceName { get; set; }
        ReadOnlyCollection<string> UsedProperties { get; }
        bool IsRestricted { get; }
    }
    /// <summary>
    /// Makes rules for a RuleSet each time it collects them.
    /// </summary>
    public interface IRuleSource {
        string Name { get; }
        ICollection<IRule> CreateRules();
    }
}
