using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo {
	public interface IXPSimpleObject {
		Session Session { get; }
		XPClassInfo ClassInfo { get; }
	}
	public interface IDataLayer {
	}
	/// <summary>
	/// Holds the objects made in it, in memory, and finds them again by type and criteria.
	/// </summary>
	public class Session {
		private readonly XPDictionary dictionary;
		private readonly List<object> objects = new List<object>();
		public Session() : this(new ReflectionDictionary()) {
		}
		public Session(XPDictionary dictionary) {
			this.dictionary = dictionary;
		}
		public XPDictionary Dictionary {
			get { return dictionary; }
		}
		internal void Register(object theObject) {
			objects.Add(theObject);
		}
		public bool Contains(object theObject) {
			return objects.Contains(theObject);
		}
		public IList GetObjects(Type objectType) {
			return GetObjects(objectType, null);
		}
		/// <summary>
		/// The objects of the type that the criteria accepts, in the order they were made.
		/// </summary>
		public IList GetObjects(Type objectType, CriteriaOperator criteria) {
			ArrayList result = new ArrayList();
			foreach(object theObject in objects) {
				if(objectType.IsInstanceOfType(theObject) && CriteriaEvaluator.Fit(theObject, criteria))
					result.Add(theObject);
			}
			return result;
		}
	}
	/// <summary>
	/// A unit of work inside another session: its objects stand for objects of the parent session,
	/// which get their values when it commits.
	/// </summary>
	public class NestedUnitOfWork : Session {
		private readonly Session parent;
		private readonly Dictionary<object, object> parentObjects = new Dictionary<object, object>();
		public NestedUnitOfWork(Session parent) : base(parent.Dictionary) {
			this.parent = parent;
		}
		/// <summary>
		/// The object of the parent session that an object of this unit stands for; one made here
		/// gets a new counterpart there.
		/// </summary>
		public object GetParentObject(object theObject) {
			if(theObject == null || !Contains(theObject))
				return theObject;
			object parentObject;
			if(!parentObjects.TryGetValue(theObject, out parentObject)) {
				parentObject = Activator.CreateInstance(theObject.GetType(), parent);
				parentObjects.Add(theObject, parentObject);
			}
			return parentObject;
		}
		public void CommitChanges() {
			foreach(object theObject in GetObjects(typeof(object))) {
				XPClassInfo classInfo = Dictionary.QueryClassInfo(theObject);
				if(classInfo == null)
					continue;
				object parentObject = GetParentObject(theObject);
				foreach(XPMemberInfo member in classInfo.PersistentProperties) {
					member.SetValue(parentObject, GetParentObject(member.GetValue(theObject)));
				}
			}
		}
	}
	public abstract class XPBaseObject : IXPSimpleObject {
		private readonly Session session;
		protected XPBaseObject(Session session) {
			this.session = session;
			session.Register(this);
		}
		public Session Session {
			get { return session; }
		}
		public XPClassInfo ClassInfo {
			get { return session.Dictionary.GetClassInfo(GetType()); }
		}
		/// <summary>
		/// The objects whose reference pairs with the named collection property by its
		/// association name.
		/// </summary>
		protected XPCollection<T> GetCollection<T>(string propertyName) {
			AssociationAttribute association = (AssociationAttribute)Attribute.GetCustomAttribute(GetType().GetProperty(propertyName), typeof(AssociationAttribute));
			return new XPCollection<T>(session, this, association.Name);
		}
	}
	public abstract class XPCustomObject : XPBaseObject {
		protected XPCustomObject(Session session) : base(session) {
		}
	}
	/// <summary>
	/// The many side of an association: the session's objects of T whose reference of the same
	/// association points to the owner.
	/// </summary>
	public class XPCollection<T> : IEnumerable<T> {
		private readonly Session session;
		private readonly object owner;
		private readonly XPMemberInfo reference;
		public XPCollection(Session session, object owner, string associationName) {
			this.session = session;
			this.owner = owner;
			foreach(MemberInfo member in typeof(T).GetMembers(BindingFlags.Public | BindingFlags.Instance)) {
				AssociationAttribute association = (AssociationAttribute)Attribute.GetCustomAttribute(member, typeof(AssociationAttribute));
				if(association != null && association.Name == associationName && (member is FieldInfo || member is PropertyInfo)) {
					XPMemberInfo memberInfo = new XPMemberInfo(member);
					if(memberInfo.MemberType.IsInstanceOfType(owner))
						reference = memberInfo;
				}
			}
			if(reference == null)
				throw new InvalidOperationException(string.Format("The '{0}' class has no reference of the '{1}' association", typeof(T).FullName, associationName));
		}
		private List<T> Items {
			get {
				List<T> items = new List<T>();
				foreach(T item in session.GetObjects(typeof(T)))
					if(reference.GetValue(item) == owner)
						items.Add(item);
				return items;
			}
		}
		public int Count {
			get { return Items.Count; }
		}
		public T this[int index] {
			get { return Items[index]; }
		}
		public void Add(T item) {
			reference.SetValue(item, owner);
		}
		public void Remove(T item) {
			if(reference.GetValue(item) == owner)
				reference.SetValue(item, null);
		}
		public IEnumerator<T> GetEnumerator() {
			return Items.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}
}
