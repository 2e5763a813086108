using System;
using System.ComponentModel.Design;
using System.Reflection;
using System.Collections;
using DevExpress.Xpo.Metadata.Helpers;
using System.Runtime.CompilerServices;
namespace DevExpress.Xpo.Metadata {
	/// <summary>
	/// Specifies metadata information about persistent classes.
	/// </summary>
	public class ReflectionDictionary : XPDictionary {
		/// <summary>
		/// Gets a value determining if metadata about a specified type can be obtained.
		/// </summary>
		/// <param name="classType">A System.Type for whose descendants a value determining if information about them can be obtained should be figured out.</param>
		/// <returns>true, if meatdata information about the specified type can be found in the dictionary; otherwise, false.</returns>
		public static bool DefaultCanGetClassInfoByType(Type classType) {
			// A type qualifies when it is a class implementing IXPSimpleObject, or when it carries
			// Persistent or NonPersistent directly or by inheritance; interfaces and structs with
			// either attribute also qualify.
			if((!classType.IsClass || !typeof(IXPSimpleObject).IsAssignableFrom(classType)) && classType.GetCustomAttributes(PersistentAttribute.AttributeType, true).Length <= 0 && classType.GetCustomAttributes(NonPersistentAttribute.AttributeType, true).Length <= 0)
				return false;
			return true;
		}
		/// <summary>
		/// Gets a value determining whether metadata about a specified type can be obtained from the dictionary.
		/// </summary>
		/// <param name="classType">A System.Type to be checked for being available in the dictionary.</param>
		/// <returns>true, if metadata information about the specified type can be obtained from the current Dictionary instance; otherwise, false.</returns>
		public override bool CanGetClassInfoByType(Type classType) {
			return DefaultCanGetClassInfoByType(classType);
		}
		/// <summary>
		/// Obtains metadata information about a specified type from the dictionary.
		/// </summary>
		/// <param name="classType">A System.Type, metadata about which should be obtained from the dictionary.</param>
		/// <returns>An XPClassInfo that provides metadata about the specified type, if such a metadata is available in the dictionary; otherwise a null reference (Nothing in Visual Basic).</returns>
		protected XPClassInfo ResolveClassInfoByType(Type classType) {
			if(CanGetClassInfoByType(classType))
				return new ReflectionClassInfo(classType, this);
			return null;
		}
		/// <summary>
		/// Obtains metadata about a class specified by its name.
		/// </summary>
		/// <param name="assemblyName">Name of the assembly that contains the class.</param>
		/// <param name="typeName">Name of the class.</param>
		/// <returns>An XPClassInfo describing a specified class, if the one is available in the dictionary; otherwise, a null reference (Nothing in Visual Basic).</returns>
		protected virtual XPClassInfo ResolveClassInfoByName(string assemblyName, string typeName) {
			// Null or empty assembly names are never resolved, so such lookups always end as a
			// cached miss.
			if(assemblyName == null || assemblyName == string.Empty)
				return null;
			Type type = XPTypeActivator.GetType(assemblyName, typeName);
			if(type == null)
				return null;
			return ResolveClassInfoByType(type);
		}
		/// <summary>
		/// Returns the full name of a class specified by the name of its type and the name of the assembly where this type is declared.
		/// </summary>
		/// <param name="assemblyName">Name of the assembly that contains the type.</param>
		/// <param name="typeName">Name of the type.</param>
		/// <returns>A String value that represents the full name of the class specified by the name of its type and the name of an assembly where the type is declared.</returns>
		protected string ClassKeyString(string assemblyName, string typeName) {
			// The key is the type name alone, so classes with the same full name from different
			// assemblies collide in classesByName.
			return typeName;
		}
		/// <summary>
		/// Gets a collection of XPClassInfo instances that describe metadata about the persistent classes in the dictionary.
		/// </summary>
		/// <value>A collection of XPClassInfo instances that describe metadata about the persistent classes in the current Dictionary instance.</value>
		public override ICollection Classes {
			get {
				ArrayList res = new ArrayList();
				// The name table also holds NoTypeFound markers, which are filtered out here. The lock
				// keeps a query that adds a marker from changing the table while it is read.
				lock(this) {
					foreach(DictionaryEntry de in classesByName) {
						if(de.Value is XPClassInfo)
							res.Add(de.Value);
					}
				}
				return res;
			}
		}
		/// <summary>
		/// Adds a specified metadata information to the dictionary.
		/// </summary>
		/// <param name="info">An XPClassInfo that describes metadata to be added to the dictionary.</param>
		public override void AddClassInfo(XPClassInfo info) {
			// Name entry uses the indexer and may replace a NoTypeFound marker, but the type entry
			// uses Add, so registering the same ClassType twice throws.
			this.classesByName[ClassKeyString(info.AssemblyName, info.FullName)] = info;
			if(info.ClassType != null)
				this.classesByType.Add(info.ClassType, info);
			base.AddClassInfo(info);
		}
		static object NoTypeFound = new object();
		/// <summary>
		/// Returns metadata information about a specified type from the dictionary.
		/// </summary>
		/// <param name="classType">TType that metadata should be returned about.</param>
		/// <returns>An XPClassInfo that provides metadata about a specified type.</returns>
		public override XPClassInfo QueryClassInfo(Type classType) {
			// Unlocked read first so repeated lookups skip the lock; a hit is either a class info
			// or the NoTypeFound marker, and the marker yields null through the "as" cast.
			object oldObject = classesByType[classType];
			if(oldObject != null)
				return oldObject as XPClassInfo;
			// The second read inside the lock is needed because another thread may have resolved
			// the same type between the first read and taking the lock.
			lock(this) {
				oldObject = classesByType[classType];
				if(oldObject != null)
					return oldObject as XPClassInfo;
				// The name key ignores the assembly, so a class info registered by name with no
				// type entry means two types share a full name; the call then throws rather than
				// give one type the other's metadata.
				object anotherObject = classesByName[ClassKeyString(classType.Assembly.FullName, classType.FullName)];
				if(anotherObject != null && anotherObject != NoTypeFound)
					throw new InvalidOperationException(Res.GetString("Metadata_SeveralClassesWithSameName", classType.Assembly.FullName, classType.FullName));// different assemblies with same name??
				// A successful resolve is not stored here; the new class info is expected to
				// register itself through AddClassInfo.
				XPClassInfo info = ResolveClassInfoByType(classType);
				if(info == null) {
					// Caching the marker makes later queries for a non-persistent type return null
					// without reflecting again.
					this.classesByType[classType] = ReflectionDictionary.NoTypeFound;
				}
				return info;
			}
		}
		/// <summary>
		/// Gets a metadata about a class specified by its type and the name an assembly where the type is declared and returns an XPClassInfo object that describes metadata about the class.
		/// </summary>
		/// <param name="assemblyName">The name of an assembly where the class is declared.</param>
		/// <param name="className">The name of the class which metadata should be obtained.</param>
		/// <returns>An XPClassInfo that describes metadata about the class specified by its name and by the assembly where it is declared.</returns>
		public override XPClassInfo QueryClassInfo(string assemblyName, string className) {
			string key = ClassKeyString(assemblyName, className);
			object oldObject = classesByName[key];
			if(oldObject != null)
				return oldObject as XPClassInfo;
			lock(this) {
				oldObject = classesByName[key];
				if(oldObject != null)
					return oldObject as XPClassInfo;
				XPClassInfo info = ResolveClassInfoByName(assemblyName, className);
				if(info == null) {
					// Add rather than indexer assignment: the key was checked absent under the
					// lock, so a duplicate here would throw instead of overwriting.
					this.classesByName.Add(key, ReflectionDictionary.NoTypeFound);
				}
				return info;
			}
		}
		/// <summary>
		/// Initializes a new instance of the Dictionary class.
		/// </summary>
		public ReflectionDictionary() {
		}
		/// <summary>
		/// Contains all known classes
		/// </summary>
		protected IDictionary classesByName = new Hashtable();
		/// <summary>
		/// Contains all known classes
		/// </summary>
		protected IDictionary classesByType = new Hashtable();
		private void ClearClasses() {
			// Swapping in new tables leaves readers holding the old ones unaffected.
			classesByName = new Hashtable();
			classesByType = new Hashtable();
		}
	}
}
