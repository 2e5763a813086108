// Stand-in for the application framework that loads modules and controllers (DevExpress.ExpressApp, .Actions, .SystemModule, .Reports): a host program, so plain classes that let the project's modules and controllers run.
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp {
    public enum Nesting { Any, Root, Nested }
    public enum ViewType { Any, ListView, DetailView }
    public abstract class View {
        protected View(Type objectType, bool isRoot) {
            ObjectType = objectType;
            IsRoot = isRoot;
        }
        public Type ObjectType { get; private set; }
        public bool IsRoot { get; private set; }
        public object CurrentObject { get; set; }
    }
    public class DetailView : View {
        public DetailView(Type objectType, bool isRoot) : base(objectType, isRoot) { }
    }
    /// <summary>
    /// Opening its current item runs ProcessSelectedItemAction.
    /// </summary>
    public class ListView : View {
        public ListView(Type objectType, bool isRoot) : base(objectType, isRoot) { }
        public ActionBase ProcessSelectedItemAction { get; set; }
        public void ProcessSelectedItem() {
            if(ProcessSelectedItemAction != null) ProcessSelectedItemAction.DoExecute(CurrentObject);
        }
    }
    public class ViewControllerActivatingEventArgs : EventArgs {
        public ViewControllerActivatingEventArgs(View view) { View = view; }
        public View View { get; private set; }
        public bool Cancel { get; set; }
    }
    public class Controller {
        public Controller() { Actions = new ActionCollection(); }
        public Frame Frame { get; private set; }
        public ActionCollection Actions { get; private set; }
        internal void SetFrame(Frame frame) { Frame = frame; }
        internal void FrameAssigned() { OnFrameAssigned(); }
        protected virtual void OnFrameAssigned() { }
    }
    /// <summary>
    /// Active on the views that fit its targets, unless an Activating handler cancels it.
    /// </summary>
    public class ViewController : Controller {
        public Type TargetObjectType { get; set; }
        public Nesting TargetViewNesting { get; set; }
        public ViewType TargetViewType { get; set; }
        public View View { get; private set; }
        public bool Active { get; private set; }
        public event EventHandler<ViewControllerActivatingEventArgs> Activating;
        protected virtual void OnActivated() { }
        private bool Fits(View view) {
            return (TargetObjectType == null || TargetObjectType.IsAssignableFrom(view.ObjectType))
                && (TargetViewNesting == Nesting.Any || (TargetViewNesting == Nesting.Root) == view.IsRoot)
                && (TargetViewType == ViewType.Any || (TargetViewType == ViewType.ListView) == view is ListView);
        }
        internal void SetView(View view) {
            View = null;
            Active = false;
            if(!Fits(view)) return;
            ViewControllerActivatingEventArgs args = new ViewControllerActivatingEventArgs(view);
            if(Activating != null) Activating(this, args);
            if(args.Cancel) return;
            View = view;
            Active = true;
            OnActivated();
        }
    }
    /// <summary>
    /// Holds the controllers of a window and shows one view in it.
    /// </summary>
    public class Frame {
        private List<Controller> controllers;
        public Frame(params Controller[] controllers) {
            this.controllers = new List<Controller>(controllers);
            foreach(Controller controller in controllers) controller.SetFrame(this);
            foreach(Controller controller in controllers) controller.FrameAssigned();
        }
        public View View { get; private set; }
        public T GetController<T>() where T : Controller {
            foreach(Controller controller in controllers) {
                if(controller is T) return (T)controller;
            }
            return null;
        }
        public void SetView(View view) {
            View = view;
            foreach(Controller controller in controllers) {
                ViewController viewController = controller as ViewController;
                if(viewController != null) viewController.SetView(view);
            }
        }
    }
}
namespace DevExpress.ExpressApp.Actions {
    public class SimpleActionExecuteEventArgs : EventArgs {
        public SimpleActionExecuteEventArgs(object currentObject) { CurrentObject = currentObject; }
        public object CurrentObject { get; private set; }
    }
    public class ActionBase {
        public ActionBase(string id) { Id = id; }
        public string Id { get; private set; }
        public event EventHandler<SimpleActionExecuteEventArgs> Execute;
        public void DoExecute(object currentObject) {
            if(Execute != null) Execute(this, new SimpleActionExecuteEventArgs(currentObject));
        }
    }
    public class SimpleAction : ActionBase {
        public SimpleAction(string id) : base(id) { }
    }
    public class ActionCollection : List<ActionBase> {
        public ActionBase this[string id] {
            get { return Find(delegate(ActionBase action) { return action.Id == id; }); }
        }
    }
}
namespace DevExpress.ExpressApp.SystemModule {
    /// <summary>
    /// The standard behaviour of a list view: opening an item shows its detail view.
    /// </summary>
    public class ListViewProcessCurrentObjectController : ViewController {
        public ListViewProcessCurrentObjectController() {
            TargetViewType = ViewType.ListView;
            SimpleAction showObject = new SimpleAction("ListViewShowObject");
            showObject.Execute += delegate(object sender, SimpleActionExecuteEventArgs e) {
                Console.WriteLine("The detail view of '{0}' would be shown", e.CurrentObject);
            };
            Actions.Add(showObject);
        }
        protected override void OnActivated() {
            ((ListView)View).ProcessSelectedItemAction = Actions["ListViewShowObject"];
        }
    }
}
namespace DevExpress.ExpressApp.Reports {
    public class ReportData : BaseObject {
        public ReportData(Session session) : base(session) { }
        public string ReportName { get; set; }
        public override string ToString() { return ReportName; }
    }
    /// <summary>
    /// A report preview is a renderer, so ExecuteReport only says which report it would show.
    /// </summary>
    public class ReportsViewController : ViewController {
        public ReportsViewController() {
            SimpleAction executeReport = new SimpleAction("ExecuteReport");
            executeReport.Execute += delegate(object sender, SimpleActionExecuteEventArgs e) {
                Console.WriteLine("The report '{0}' would be shown", e.CurrentObject);
            };
            Actions.Add(executeReport);
        }
    }
}
