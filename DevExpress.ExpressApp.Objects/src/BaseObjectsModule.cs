/*
 * Module whose override returns the assemblies that hold persistent object types, finding each one
 * through a type it contains.
 */
using System.Reflection;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DevExpress.ExpressApp.Objects {
    public class BaseObjectsModule : ApplicationModule {
        public override Assembly[] GetPersistentObjectAssemblies() {
            // Each call builds a new two-element array, with Person's assembly first.
            return new Assembly[] { typeof(DevExpress.Persistent.BaseImpl.Person).Assembly, 
                                    typeof(DevExpress.Xpo.XPCustomObject).Assembly };
        }
    }
}
