// Stand-in for DevExpress.Persistent.Base and DevExpress.Persistent.BaseImpl: the business-object base classes and helpers that the modules and the validation library use.
using System;
using System.ComponentModel;
using DevExpress.Xpo;

namespace DevExpress.Persistent.Base {
    /// <summary>
    /// Marks a class whose list the application shows at its root.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RootObjectAttribute : Attribute { }
    public static class ReflectionHelper {
        /// <summary>
        /// The value of the class's default property, or the object's text.
        /// </summary>
        public static string GetObjectDisplayText(object theObject) {
            if(theObject == null) return string.Empty;
            DefaultPropertyAttribute defaultProperty = (DefaultPropertyAttribute)Attribute.GetCustomAttribute(theObject.GetType(), typeof(DefaultPropertyAttribute));
            if(defaultProperty != null) return Convert.ToString(TypeDescriptor.GetProperties(theObject)[defaultProperty.Name].GetValue(theObject));
            return theObject.ToString();
        }
    }
}
namespace DevExpress.Persistent.BaseImpl {
    /// <summary>
    /// A persistent object identified by a new Guid.
    /// </summary>
    public abstract class BaseObject : XPCustomObject {
        protected BaseObject(Session session) : base(session) {
            Oid = Guid.NewGuid();
        }
        [Key]
        public Guid Oid { get; set; }
    }
    public class Person : BaseObject {
        public Person(Session session) : base(session) { }
    }
}
