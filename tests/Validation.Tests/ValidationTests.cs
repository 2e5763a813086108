using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.Validation.SingleObject;
using DevExpress.Xpo;
using Xunit;

namespace Validation.Tests {
    public class Owner : BaseObject {
        public Owner(Session session) : base(session) { }
        public string Name { get; set; }
        public override string ToString() { return Name; }
    }
    public class Account : BaseObject {
        public Account(Session session) : base(session) { }
        [RuleRequiredField("Account.Number", "Save", "")]
        [RuleUniqueValue("Account.Unique", "Save", "", FoundObjectMessageFormat = "<{0}>", FoundObjectMessagesSeparator = " and ")]
        public string Number { get; set; }
        [RuleRange("Account.Limit", "Save", 0, 1000, "The limit is out of range", IsRestricted = false)]
        public int Limit { get; set; }
        [RuleFromBoolProperty("Account.Active", "Close", "")]
        public bool Active { get; set; }
        public string Name { get; set; }
        public Owner Owner { get; set; }
        public DateTime Opened { get; set; }
        public override string ToString() { return Number; }
    }
    [CodeRule]
    public class NameIsShortRule : RuleBase {
        public NameIsShortRule() : base("Account.ShortName") { Description = "The name is too long"; }
        protected override bool IsValidInternal(object target) { return (((Account)target).Name ?? "").Length < 10; }
        public override System.Collections.ObjectModel.ReadOnlyCollection<ValidationContext> Contexts {
            get { return new List<ValidationContext> { new SingleObjectContext("Save", typeof(Account)) }.AsReadOnly(); }
        }
    }
    class AttributeSource : IRuleSource {
        public string Name { get { return "Account attributes"; } }
        public ICollection<IRule> CreateRules() {
            List<IRule> rules = new List<IRule>();
            foreach(PropertyInfo property in typeof(Account).GetProperties()) {
                foreach(DevExpress.Persistent.Validation.Loading.RulePropertyBaseAttribute attribute in property.GetCustomAttributes(typeof(DevExpress.Persistent.Validation.Loading.RulePropertyBaseAttribute), true)) {
                    attribute.SetTargetProperty(property);
                    rules.Add(attribute.CreateRule());
                }
            }
            CodeRuleAttribute code = new CodeRuleAttribute();
            code.SetTargetClass(typeof(NameIsShortRule));
            rules.Add(code.CreateRule());
            rules.Add(new RuleRequiredField("Account.Name", typeof(Account).GetProperty("Name"), "Close"));
            return rules;
        }
    }

    public class ValidationTests {
        static PropertyInfo Property(string name) { return typeof(Account).GetProperty(name); }

        [Fact]
        public void RuleSetValidatesByContextAndRaisesItsEvents() {
            Session session = new Session();
            Account good = new Account(session) { Number = "A-1", Limit = 10, Active = true, Name = "Main" };
            Account bad = new Account(session) { Limit = 5000, Name = "A very long name" };
            RuleSet rules = new RuleSet();
            rules.AddSource(new AttributeSource());
            rules.Add(new RuleRequiredField("Owner.Name", typeof(Owner).GetProperty("Name"), "Save"));
            Assert.False(rules.IsValid(new Owner(session), "Save"));
            List<string> queried = new List<string>();
            List<bool> completed = new List<bool>();
            rules.QueryRules += (s, e) => queried.Add(e.ContextIDs);
            rules.ValidationCompleted += (s, e) => completed.Add(e.Successful);
            Assert.True(rules.IsValid(good, "Save; Close"));
            ValidationResult result;
            Assert.False(rules.IsValid(bad, "Save", out result));
            Assert.Equal(new[] { "Account.Number", "Account.Limit", "Account.ShortName" }, result.BrokenRules.Select(r => r.ID).ToArray());
            Assert.Equal("Attribute of class Account member Limit (assembly Validation.Tests)", rules.Rules.First(r => r.ID == "Account.Limit").SourceName);
            Assert.Equal("Account attributes", rules.Rules.First(r => r.ID == "Account.Name").SourceName);
            ValidationException exception = Assert.Throws<ValidationException>(() => rules.Validate(bad, "Save"));
            Assert.Equal("Error on validation object ''. Broken rules are:\n - Number must not be empty\n - The limit is out of range\n - The name is too long", exception.Message);
            rules.Validate(good, "Save");
            Assert.Equal(new[] { false, true }, completed.ToArray());
            Assert.Throws<ValidationException>(() => rules.ValidateAll(new[] { good, bad }, "Save"));
            Assert.True(rules.IsValidAll(new[] { good }, "Save"));
            DetailedValidationResults all = rules.TryValidateAll(new[] { good, bad });
            Assert.Equal(new[] { "Save", "Close" }, all.AvailableContexts.ToArray());
            Assert.Equal(2, all.GetResults(bad).Length);
            Assert.Null(all.GetResult(good, "Save"));
            Assert.Contains("Account.Active", all.GetResult(bad, "Close").BrokenRules.Select(r => r.ID));
            Assert.Equal("Save; Close", queried[0]);
        }

        [Fact]
        public void PropertyRulesPassAndFail() {
            Session session = new Session();
            Account account = new Account(session) { Number = "", Limit = 50, Name = "Savings" };
            Assert.False(new RuleRequiredField("r", Property("Number"), "Save").IsValid(account));
            Assert.False(new RuleRequiredField("r", Property("Opened"), "Save").IsValid(account));
            Assert.False(new RuleRequiredField("r", Property("Owner"), "Save").IsValid(account));
            account.Opened = DateTime.Today;
            Assert.True(new RuleRequiredField("r", Property("Opened"), "Save").IsValid(account));
            RuleValueComparison greater = new RuleValueComparison("r", Property("Limit"), "Save") { OperatorType = ValueComparisonType.GreaterThan, RightOperand = 50 };
            Assert.False(greater.IsValid(account));
            Assert.Equal("Limit must be greater than 50", greater.GetErrorMessage(account));
            greater.IsRestricted = true;
            Assert.True(greater.IsValid(account));
            RuleValueComparison notEquals = new RuleValueComparison("r", Property("Limit"), "Save") { OperatorType = ValueComparisonType.NotEquals };
            Assert.True(notEquals.TryParseRightOperand("40"));
            Assert.True(notEquals.IsValid(account));
            Assert.False(notEquals.TryParseRightOperand("forty"));
            RuleRange range = new RuleRange("r", Property("Limit"), "Save") { MinimumValue = 0, MaximumValue = 50 };
            Assert.True(range.IsValid(account));
            range.MaximumValue = 49;
            Assert.False(range.IsValid(account));
            RuleStringComparison contains = new RuleStringComparison("r", Property("Name"), "Save") { OperatorType = StringComparisonType.StartsWith, OperandValue = "SAV", IgnoreCase = true };
            Assert.True(contains.IsValid(account));
            contains.IgnoreCase = false;
            Assert.False(contains.IsValid(account));
            Assert.False(new RuleFromBoolProperty("r", Property("Active"), "Close").IsValid(account));
            Assert.Throws<ArgumentException>(() => new RuleFromBoolProperty("r", Property("Name"), "Close"));
            Assert.Throws<ArgumentException>(() => new RuleRequiredField("r", Property("Name"), "Save", typeof(Owner)));
        }

        [Fact]
        public void SearchRulesLookThroughTheSession() {
            Session session = new Session();
            Owner ann = new Owner(session) { Name = "Ann" }, bob = new Owner(session) { Name = "Bob" };
            Account first = new Account(session) { Number = "A-1", Name = "Ann", Owner = ann };
            Account second = new Account(session) { Number = "A-1", Name = "Cid" };
            Account empty = new Account(session), alsoEmpty = new Account(session);

            RuleObjectExists exists = new RuleObjectExists("r", "Save", typeof(Account)) { LooksFor = typeof(Owner), Criteria = "[Name] = '@Name'" };
            Assert.True(exists.IsValid(first));
            Assert.False(exists.IsValid(second));
            Assert.Equal("The objects that satisfy the \"[Name] = '@Name'\" criteria must exist", exists.GetErrorMessage(second));
            RuleObjectExists self = new RuleObjectExists("r", "Save", typeof(Account)) { Criteria = "[Number] = 'A-1' And [Name] = 'Ann'" };
            Assert.False(self.IsValid(first));
            self.IncludeSelf = true;
            Assert.True(self.IsValid(first));

            RuleIsReferenced referenced = new RuleIsReferenced("r", "Delete", typeof(Owner)) { LooksFor = typeof(Account), ReferencePropertyName = "Owner" };
            Assert.True(referenced.IsValid(ann));
            Assert.False(referenced.IsValid(bob));

            RuleUniqueValueAttribute attribute = (RuleUniqueValueAttribute)Property("Number").GetCustomAttributes(typeof(RuleUniqueValueAttribute), true)[0];
            attribute.SetTargetProperty(Property("Number"));
            RuleUniqueValue unique = (RuleUniqueValue)attribute.CreateRule();
            Assert.False(unique.IsValid(first));
            Assert.Equal("The Number value must be unique. Found objects: <A-1>", unique.GetErrorMessage(first));
            Assert.True(unique.IsValid(empty));
            unique.CheckEmptyValue = true;
            Assert.False(unique.IsValid(empty));
            second.Number = "A-2";
            Assert.True(unique.IsValid(first));
        }
    }
}
