/*
 * Base for property-level rule attributes, which can be applied several times to one property.
 * SetTargetProperty must store the decorated property before SourceName is read, because
 * SourceName builds its text from that property's name, its declaring class and that class's
 * assembly name.
 */
using System;
using DevExpress.Persistent.Validation;
using System.Reflection;

namespace DevExpress.Persistent.Validation.Loading {
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public abstract class RulePropertyBaseAttribute : RuleBaseAttribute {
        private PropertyInfo targetProperty;
        protected RulePropertyBaseAttribute(string id, string contextIDs, string description)
            : base(id, contextIDs, description)
        {
        }
        protected override string SourceName {
            // Throws NullReferenceException if no property has been set. DeclaringType is the
            // class that declares the property, so an inherited property reports its base class.
            get { return string.Format("Attribute of class {0} member {1} (assembly {2})", 
                targetProperty.DeclaringType.Name, targetProperty.Name, targetProperty.DeclaringType.Assembly.GetName().Name); }
        }
        public void SetTargetProperty(PropertyInfo targetProperty) {
            this.targetProperty = targetProperty;
        }
        public PropertyInfo TargetProperty {
            get { return targetProperty; }
        }
    }
}
