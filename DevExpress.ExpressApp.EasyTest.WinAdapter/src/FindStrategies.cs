/*
 * Strategies for finding UI elements in tests by bar item caption, name or tag, by control tag, by
 * type and text, or by layout tab caption. Each FindStrategy subclass overrides the
 * GetCompatibleControls overload for the element kind it handles. That override returns a list
 * holding the element when it matches and an empty list otherwise. Each subclass also reports
 * duplicate matches through CreateDublicateException. LayoutControlFindStrategy delegates to
 * LayoutTabFindStrategy, which walks a layout control's item tree recursively to collect matching
 * tab pages. BarManagerFindStrategy maps a bar dock control to its bar manager.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraLayout;
using DevExpress.EasyTest.Framework;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraBars.Controls;
using DevExpress.XtraTab;
namespace DevExpress.ExpressApp.EasyTest.WinAdapter
{
	public abstract class FindStrategy
	{
		public abstract EasyTestException CreateDublicateException();
		/// <summary>
		/// Both base overloads return a new empty list that overrides add to, so a strategy yields
		/// no matches for an element kind it does not override.
		/// </summary>
		public virtual List<object> GetCompatibleControls(BarItemLink link)
		{
			return new List<object>();
		}
		public virtual List<object> GetCompatibleControls(Control control)
		{
			return new List<object>();
		}
	}
    public class BarItemFindStrategy : FindStrategy
    {
        private string caption;
        private string tag;
        public override List<object> GetCompatibleControls(BarItemLink link)
        {
            List<object> res = base.GetCompatibleControls(link);
            // A non-string item tag is treated as empty, so a null searched tag never matches it.
            string barItemTag = link.Item.Tag is string ? (string)link.Item.Tag : "";
            string currentCaption = BaseEasyTestCommandAdapter.GetDisplayCaption(link.DisplayCaption);
            // String.Compare is case-sensitive here, and the searched caption may equal either the
            // link's display caption or the item's name.
            bool compareByCaption = String.Compare(currentCaption, caption) == 0;
            bool compareByName = String.Compare(caption, link.Item.Name) == 0;
            // Only items that are always visible or visible at runtime are considered, and any one
            // of the three comparisons is enough to add the link.
            if (link.Item.Visibility == BarItemVisibility.Always || link.Item.Visibility == BarItemVisibility.OnlyInRuntime)
                if (compareByCaption || compareByName || String.Compare(tag, barItemTag) == 0)
                    res.Add(link);
            return res;
        }
        public BarItemFindStrategy(string caption, string tag) {
            this.caption = caption;
            this.tag = tag;
        }
        public override EasyTestException CreateDublicateException() {
            // The exception is thrown here instead of being returned to the caller.
            throw new EasyTestException(FormatErrorMessage(caption));
        }
        public static string FormatErrorMessage(string caption) {
            return String.Format("There are duplicated bar items with the '{0}' caption", caption);
        }
    }
    public class TagFindStrategy : FindStrategy {
        private string tag;
        public override List<object> GetCompatibleControls(Control control) {
            List<object> res = base.GetCompatibleControls(control);
            if (control != null && control.Tag != null) {
                // Quotes are stripped and both sides are upper-cased. The control's tag is split
                // on semicolons, so a search for "save" matches a tag of Save;Edit.
                string tagToCompare = tag.ToString().Replace("\"", "").ToUpper();
                string[] tags = control.Tag.ToString().ToUpper().Split(';');
                foreach (string controlTag in tags) {
                    if (controlTag.Replace("\"", "") == tagToCompare)
                        res.Add(control);
                }
            }
            return res;
        }
        public TagFindStrategy(string tag) {
            this.tag = tag;
        }
        public override EasyTestException CreateDublicateException() {
            throw new EasyTestException(String.Format("There are duplicated controls with the '{0}' tag", tag));
        }
    }
    public class NameFindStrategy : FindStrategy {
        private string name;
        private Type type;
        public override List<object> GetCompatibleControls(Control control) {
            List<object> res = base.GetCompatibleControls(control);
            // Any control of the given type or a derived type is checked. A null name accepts any
            // text; otherwise the control's display caption must equal the name exactly.
            if (type.IsAssignableFrom(control.GetType())) {
                if (name == null || BaseEasyTestCommandAdapter.GetDisplayCaption(control.Text) == name)
                    res.Add(control);
            }
            return res;
        }
        public NameFindStrategy(Type type, string name) {
            this.type = type;
            this.name = name;
        }
        public override EasyTestException CreateDublicateException() {
            // The message asks for a control name when none was given, and for unique names when
            // one was.
            if (name == null || name == "")
                throw new EasyTestException(String.Format("There are duplicated controls of the '{0}' type. Please, specify the control name", type));
            else
                throw new EasyTestException(String.Format("There are duplicated controls of the '{0}' type and with the '{1}' identifier. Please, make the controls' names unique", type, name));
        }
    }
    public class LayoutTabFindStrategy {
        private String name;
        /// <summary>
        /// The result list is kept between calls and cleared at the start of each public
        /// GetCompatibleControls call.
        /// </summary>
        private ArrayList controls = new ArrayList();
        private void GetCompatibleControls(BaseItemCollection items) {
            int i = 0;
            while (i < items.Count) {
                BaseLayoutItem item = items[i++];
                // Layout control groups are searched recursively. For a tabbed group, each tab
                // page whose display caption equals the name, or any page when the name is null,
                // is collected.
                if (item is LayoutControlGroup) {
                    LayoutControlGroup group = (LayoutControlGroup)item;
                    GetCompatibleControls(group.Items);
                }
                if (item is TabbedGroup) {
                    TabbedGroup tabGroup = (TabbedGroup)item;
                    int n = 0;
                    while (n < tabGroup.TabPages.Count) {
                        LayoutGroup page = tabGroup.TabPages[n++];
                        if (name == null || BaseEasyTestCommandAdapter.GetDisplayCaption(page.Text ) == name) {
                            // IndexOf keeps a page from being added twice.
                            if (controls.IndexOf(page) == -1)
                                controls.Add(page);
                        }
                    }
                }
            }
        }
        public object[] GetCompatibleControls(LayoutControl control) {
            controls.Clear();
            GetCompatibleControls(control.Items);
            return (object[])controls.ToArray(typeof(object));
        }
        public LayoutTabFindStrategy(string name) {
            this.name = name;
        }
    }
    public class LayoutControlFindStrategy : FindStrategy {
        private String name;
        private LayoutTabFindStrategy layoutTabFindStrategy;
        public override List<object> GetCompatibleControls(Control control) {
            List<object> res = base.GetCompatibleControls(control);
            // Controls that are not layout controls yield an empty list.
            if (typeof(LayoutControl).IsAssignableFrom(control.GetType())) {
                res.AddRange(layoutTabFindStrategy.GetCompatibleControls((LayoutControl)control));
            }
            return res;
        }
        public LayoutControlFindStrategy(string name) {
            this.name = name;
            layoutTabFindStrategy = new LayoutTabFindStrategy(name);
        }
        public override EasyTestException CreateDublicateException() {
            throw new EasyTestException(String.Format("There are duplicated controls of the '{0}' type. Please, specify the control name", name));
        }
    }
    public class BarManagerFindStrategy : FindStrategy
    {
        public override EasyTestException CreateDublicateException()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public override List<object> GetCompatibleControls(Control control)
        {
            List<object> res = base.GetCompatibleControls(control);
            // A bar manager shows its bars in a dock control on the form it manages.
            if (control is BarDockControl)
                res.Add(((BarDockControl)control).Manager);
            return res;
        }
        public BarManagerFindStrategy()
        {
        }
    }
}
