/*
 * Builds persistent-class metadata for types seen in a Visual Studio designer, resolving each type
 * through the IDesignerHost so that class infos refer to the host's copies. Init starts from the
 * root component's assembly and walks its referenced assemblies recursively. It registers the
 * types of any assembly that is, or references, the XPO assembly. A per-assembly Hashtable
 * memoizes the results during the walk and is cleared afterward. Classes and name resolution call
 * Init first.
 */
namespace DevExpress.Xpo.Metadata {
	using System;
	using System.ComponentModel.Design;
	using System.Reflection;
	using System.Collections;
	using DevExpress.Xpo.Metadata.Helpers;

	/// <summary>
	/// Describes mestadata about XPO-compatible types when they are used in the Visual Studio's PCL and QueryService idioms.
	/// </summary>
	public class DesignTimeReflection: ReflectionDictionary {
		IDesignerHost host;
		public DesignTimeReflection(IServiceProvider provider) {
			this.host = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
		}
		bool inited;
		Hashtable list = new Hashtable();
		bool Init(AssemblyName name) {
			Assembly a;
			try {
				a = Assembly.Load(name);
			} catch { 
				   return false; 
			}
			if(list.Contains(a))
				return (bool)list[a];
			// The assembly is marked false before recursing, so reference cycles end instead of
			// looping.
			list.Add(a, false);
			bool xpoRef = false;
			string xpoName = (typeof(IXPSimpleObject).Assembly).GetName().Name;
			if(a.GetName().Name == xpoName) {
				xpoRef = true;
			} else {
				foreach(AssemblyName refAsmName in a.GetReferencedAssemblies()) {
					// The loop does not stop at the first match, so every referenced assembly is
					// still visited and registered.
					if(Init(refAsmName)) xpoRef = true;
				}
			}
			if(xpoRef) {
				foreach(Type t in a.GetTypes()) {
					Type hostType = host.GetType(t.FullName);
					if(hostType != null) {
						QueryClassInfo(hostType);
					}
				}
			}
			list[a] = xpoRef;
			return xpoRef;
		}
		public override ICollection Classes {
			get {
				Init();
				return base.Classes;
			}
		}
		void Init() {
			bool wasKnownTypes = false;
			foreach(XPClassInfo ci in base.Classes) {
				// If a cached class type no longer equals the type the host returns for the same
				// name, the cache is stale and a full re-initialization is forced.
				if(ci.ClassType != null && ci.ClassType != host.GetType(ci.ClassType.FullName)) {
					inited = false;
					wasKnownTypes = true;
					break;
				}
			}
			if(!inited) {
				Type rootType = host.GetType(host.RootComponentClassName);
				if(rootType != null) {
					if(wasKnownTypes) {
						classesByName.Clear();
						classesByType.Clear();
					}
					inited = true;
					Init(host.GetType(host.RootComponentClassName).Assembly.GetName());
					list.Clear();
				} else {
					// Without a root type, only the assemblies of classes already known are
					// re-walked, and only when the cache was not stale.
					if(!wasKnownTypes) {
						Hashtable asms = new Hashtable();
						foreach(XPClassInfo ci in base.Classes) {
							if(ci.ClassType != null) {
								asms[ci.ClassType.Assembly] = null;
							}
						}
						foreach(Assembly asm in asms.Keys) {
							Init(asm.GetName());
						}
						list.Clear();
					}
				}
			}
		}
		protected override XPClassInfo ResolveClassInfoByName(string assemblyName, string typeName) {
			Init();
			Type t = host.GetType(typeName);
			if(t == null)
				return null;
			// ClassKeyString returns the bare type name, so an info already stored under that name
			// is reused instead of creating a second one.
			XPClassInfo res = (XPClassInfo)classesByName[ClassKeyString(t.Assembly.GetName().Name, typeName)];
			if(res != null)
				return res;
			return ResolveClassInfoByType(t);
		}
		protected override void DropDescendantsCache(XPClassInfo changedClassInfo) {
		}
	}
}
