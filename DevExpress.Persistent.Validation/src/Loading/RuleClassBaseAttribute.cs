/*
 * Base for class-level rule attributes, which can be applied several times to one class.
 * SetTargetClass must store the decorated type before SourceName is read, because SourceName reads
 * the class name and its assembly name from it.
 */
using System;
using DevExpress.Persistent.Validation;

namespace DevExpress.Persistent.Validation.Loading {
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public abstract class RuleClassBaseAttribute : RuleBaseAttribute {
        private Type targetClass;
        protected RuleClassBaseAttribute(string id, string contextIDs, string description)
            : base(id, contextIDs, description) {
        }
        protected override string SourceName {
            // Throws NullReferenceException if SetTargetClass has not been given a non-null type.
            get { return string.Format("Attribute of class {0} (assembly {1})", targetClass.Name, targetClass.Assembly.GetName().Name); }
        }
        public void SetTargetClass(Type targetClass) {
            this.targetClass = targetClass;
        }
        public Type TargetClass {
            get { return targetClass; }
        }
    }
}
