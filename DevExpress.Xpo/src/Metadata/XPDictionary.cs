using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace DevExpress.Xpo.Metadata {
	/// <summary>
	/// Metadata of the persistent classes: finds, creates and keeps their class infos.
	/// </summary>
	public abstract class XPDictionary {
		public event ClassInfoEventHandler ClassInfoChanged;
		public abstract bool CanGetClassInfoByType(Type classType);
		public abstract XPClassInfo QueryClassInfo(Type classType);
		public abstract XPClassInfo QueryClassInfo(string assemblyName, string className);
		/// <summary>
		/// The class info of a persistent object, or null for a plain value or null.
		/// </summary>
		public XPClassInfo QueryClassInfo(object theObject) {
			return theObject == null ? null : QueryClassInfo(theObject.GetType());
		}
		public XPClassInfo GetClassInfo(Type classType) {
			XPClassInfo info = QueryClassInfo(classType);
			if(info == null)
				throw new InvalidOperationException(string.Format("The '{0}' type is not persistent", classType.FullName));
			return info;
		}
		public abstract ICollection Classes { get; }
		public virtual void AddClassInfo(XPClassInfo info) {
			DropDescendantsCache(info);
			if(ClassInfoChanged != null)
				ClassInfoChanged(this, new ClassInfoEventArgs(info));
		}
		protected virtual void DropDescendantsCache(XPClassInfo changedClassInfo) {
		}
	}
	public class ClassInfoEventArgs : EventArgs {
		public ClassInfoEventArgs(XPClassInfo classInfo) {
			ClassInfo = classInfo;
		}
		public XPClassInfo ClassInfo { get; private set; }
	}
	/// <summary>
	/// A persistent member: a public field or read-write property of the class.
	/// </summary>
	public class XPMemberInfo {
		private MemberInfo member;
		public XPMemberInfo(MemberInfo member) {
			this.member = member;
		}
		public string Name { get { return member.Name; } }
		public Type MemberType { get { return member is FieldInfo ? ((FieldInfo)member).FieldType : ((PropertyInfo)member).PropertyType; } }
		public bool IsKey { get { return member.IsDefined(typeof(KeyAttribute), true); } }
		public object GetValue(object theObject) {
			return member is FieldInfo ? ((FieldInfo)member).GetValue(theObject) : ((PropertyInfo)member).GetValue(theObject, null);
		}
		public void SetValue(object theObject, object value) {
			if(member is FieldInfo)
				((FieldInfo)member).SetValue(theObject, value);
			else
				((PropertyInfo)member).SetValue(theObject, value, null);
		}
	}
	public abstract class XPClassInfo {
		protected XPClassInfo(XPDictionary dictionary) {
			Dictionary = dictionary;
		}
		public XPDictionary Dictionary { get; private set; }
		public abstract Type ClassType { get; }
		public virtual string FullName { get { return ClassType.FullName; } }
		public virtual string AssemblyName { get { return ClassType.Assembly.GetName().Name; } }
		public abstract IList<XPMemberInfo> PersistentProperties { get; }
		public XPMemberInfo KeyProperty {
			get {
				foreach(XPMemberInfo member in PersistentProperties)
					if(member.IsKey)
						return member;
				return null;
			}
		}
	}
	/// <summary>
	/// Class info read from a type by reflection; it registers itself with its dictionary.
	/// </summary>
	public class ReflectionClassInfo : XPClassInfo {
		private Type classType;
		private List<XPMemberInfo> members = new List<XPMemberInfo>();
		public ReflectionClassInfo(Type classType, XPDictionary dictionary) : base(dictionary) {
			this.classType = classType;
			foreach(MemberInfo member in classType.GetMembers(BindingFlags.Public | BindingFlags.Instance)) {
				PropertyInfo property = member as PropertyInfo;
				bool persistent = member is FieldInfo || (property != null && property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0);
				if(persistent && !member.IsDefined(typeof(NonPersistentAttribute), true))
					members.Add(new XPMemberInfo(member));
			}
			dictionary.AddClassInfo(this);
		}
		public override Type ClassType { get { return classType; } }
		public override IList<XPMemberInfo> PersistentProperties { get { return members; } }
	}
	public static class XPTypeActivator {
		/// <summary>
		/// The type from a loaded assembly of that name, or from the assembly loaded by name; null
		/// when neither has it.
		/// </summary>
		public static Type GetType(string assemblyName, string typeName) {
			foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				if(assembly.GetName().Name == assemblyName)
					return assembly.GetType(typeName);
			}
			try {
				return Assembly.Load(assemblyName).GetType(typeName);
			} catch {
				return null;
			}
		}
	}
}
