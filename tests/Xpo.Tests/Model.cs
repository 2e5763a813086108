using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using DevExpress.Xpo;

namespace Xpo.Tests {
    public class Customer : XPCustomObject {
        public Customer(Session session) : base(session) { }
        public string Name;
        [Association("Customer-Orders")]
        public XPCollection<Order> Orders { get { return GetCollection<Order>("Orders"); } }
    }
    public class Order : XPCustomObject {
        public Order(Session session) : base(session) { }
        [Association("Customer-Orders")]
        public Customer Customer;
        public int Amount { get; set; }
    }
    public class NotPersistent { }
    /// <summary>
    /// A designer host that knows the types of this assembly; the rest of a host is not needed.
    /// </summary>
    class TestDesignerHost : IDesignerHost {
        public string RootComponentClassName { get { return typeof(Customer).FullName; } }
        public Type GetType(string typeName) { return typeof(Customer).Assembly.GetType(typeName); }
        public object GetService(Type serviceType) { return serviceType == typeof(IDesignerHost) ? this : null; }
        public IContainer Container { get { throw new NotSupportedException(); } }
        public bool InTransaction { get { return false; } }
        public bool Loading { get { return false; } }
        public IComponent RootComponent { get { return null; } }
        public string TransactionDescription { get { return null; } }
        public event EventHandler Activated { add { } remove { } }
        public event EventHandler Deactivated { add { } remove { } }
        public event EventHandler LoadComplete { add { } remove { } }
        public event DesignerTransactionCloseEventHandler TransactionClosed { add { } remove { } }
        public event DesignerTransactionCloseEventHandler TransactionClosing { add { } remove { } }
        public event EventHandler TransactionOpened { add { } remove { } }
        public event EventHandler TransactionOpening { add { } remove { } }
        public void Activate() { }
        public IComponent CreateComponent(Type componentClass) { throw new NotSupportedException(); }
        public IComponent CreateComponent(Type componentClass, string name) { throw new NotSupportedException(); }
        public DesignerTransaction CreateTransaction() { throw new NotSupportedException(); }
        public DesignerTransaction CreateTransaction(string description) { throw new NotSupportedException(); }
        public void DestroyComponent(IComponent component) { }
        public IDesigner GetDesigner(IComponent component) { return null; }
        public void AddService(Type serviceType, object serviceInstance) { }
        public void AddService(Type serviceType, object serviceInstance, bool promote) { }
        public void AddService(Type serviceType, ServiceCreatorCallback callback) { }
        public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote) { }
        public void RemoveService(Type serviceType) { }
        public void RemoveService(Type serviceType, bool promote) { }
    }
}
