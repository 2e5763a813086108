// Stand-in for the application framework's module class (DevExpress.ExpressApp.ApplicationModule): a host program, so a plain base the project's modules derive.
using System.Reflection;

namespace DevExpress.ExpressApp {
    public class ApplicationModule {
        public virtual string Name { get { return GetType().Name; } }
        public virtual string Description { get { return string.Empty; } }
        /// <summary>
        /// The assemblies whose persistent classes the module brings; its own by default.
        /// </summary>
        public virtual Assembly[] GetPersistentObjectAssemblies() {
            return new Assembly[] { GetType().Assembly };
        }
    }
}
