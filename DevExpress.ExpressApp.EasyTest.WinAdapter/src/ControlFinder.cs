/*
 * Finds test targets in a set of WinForms forms from a test tag type and a name. FindControl
 * marshals each search onto the form's own thread through Invoke and stops at the first form that
 * gives a result. ThreadSafeFindControl first tries searches for the given kind: bar item links,
 * tab pages, layout items, buttons, grids, vertical grid editors and message box text. It then
 * falls back to matching a "tag=name" string built by GetTag. Tree searches are driven by
 * FindStrategy objects, and CheckDuplicate reduces their matches to one result or throws the
 * strategy's duplicate exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.EasyTest.Framework;
using DevExpress.XtraBars;
using DevExpress.XtraBars.ViewInfo;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraLayout;
using DevExpress.XtraNavBar;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
namespace DevExpress.ExpressApp.EasyTest.WinAdapter {
    public class ControlFinder {
        /// <summary>
        /// Signatures used to hand the thread-bound search methods to Control.Invoke.
        /// </summary>
        private delegate object FindControlHandler(Form form, testTagTypes testTagType, string Name);
        private delegate object FindActionInPopupHandler(Control control, string actionName);
        /// <summary>
        /// Forms searched by FindControl, in this order.
        /// </summary>
        private Form[] activeForms;
        /// <summary>
        /// Depth-first search. When the strategy accepts anything at parent, those matches are
        /// taken and parent's children are not visited; otherwise each child subtree is searched. A
        /// null parent gives an empty list.
        /// </summary>
        private ArrayList FindControls(Control parent, FindStrategy findStrategy) {
            ArrayList result = new ArrayList();
            if(parent != null) {
                List<Object> controls = findStrategy.GetCompatibleControls(parent);
                if(controls.Count > 0) {
                    result.AddRange(controls);
                }
                else {
                    foreach(Control control in parent.Controls) {
                        result.AddRange(FindControls(control, findStrategy));
                    }
                }
            }
            return result;
        }
        private object InternalFindControl(Control parent, FindStrategy findStrategy) {
            ArrayList controls = FindControls(parent, findStrategy);
            return CheckDuplicate(controls, findStrategy);
        }
        /// <summary>
        /// True only when the control and every ancestor on its Parent chain have Visible set.
        /// </summary>
        private static bool IsControlVisible(Control control) {
            if(!control.Visible) return false;
            while(control.Parent != null) {
                control = control.Parent;
                if(!control.Visible) return false;
            }
            return true;
        }
        /// <summary>
        /// A single match is returned whether or not it is visible, and no match gives null. With
        /// two or more matches, hidden controls are skipped and the first visible control is kept.
        /// A second visible control, or any match that is not a Control, throws. Example: three
        /// matches with two hidden return the visible one; if all three are hidden, the result is
        /// null.
        /// </summary>
        private static object CheckDuplicate(ArrayList objects, FindStrategy findStrategy) {
            object result = null;
            if(objects.Count > 1) {
                foreach(object o in objects) {
                    if(o is Control) {
                        if(IsControlVisible((Control)o)) {
                            if(result == null) {
                                result = o;
                            }
                            else {
                                throw findStrategy.CreateDublicateException();
                            }
                        }
                    }
                    else {
                        throw findStrategy.CreateDublicateException();
                    }
                }
            }
            else if(objects.Count == 1) {
                result = objects[0];
            }
            return result;
        }
        /// <summary>
        /// Only the first dot splits the name, so "Main.Address.City" means grid "Main" and row
        /// caption "Address.City". A name with no dot makes Substring throw, which is why the
        /// caller checks for one first.
        /// </summary>
        private BaseEdit FindEditorInVerticalGrid(Form form, string name) {
            string[] tags = name.Split('.');
            string verticalGridName = tags[0];
            VGridControl verticalGrid = InternalFindControl(form, new TagFindStrategy(GetTag(testTagTypes.Field, verticalGridName))) as VGridControl;
            if(verticalGrid != null) {
                string rowName = name.Substring(verticalGridName.Length + 1);
                foreach(BaseRow row in verticalGrid.Rows) {
                    if(row.Properties.Caption == rowName) {
                        // ActiveEditor is the editor that ShowEditor opens on the focused row, so
                        // both steps must come first; the grid's focus changes as a side effect.
                        verticalGrid.FocusedRow = row;
                        verticalGrid.ShowEditor();
                        return verticalGrid.ActiveEditor;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// A container link is not tested itself; its visible child links are searched recursively,
        /// skipping a child that is the container. A plain link is added when the strategy accepts
        /// it, and a BarButtonItem's PopupMenu drop-down is searched too.
        /// </summary>
        private static ArrayList FindBarItemLinksInSubBars(BarItemLink barItemLink, BarItemFindStrategy strategy) {
            ArrayList result = new ArrayList();
            if(typeof(BarCustomContainerItemLink).IsAssignableFrom(barItemLink.GetType())) {
                foreach(BarItemLink visibleBarItemLink in ((BarCustomContainerItemLink)barItemLink).VisibleLinks) {
                    if(visibleBarItemLink != barItemLink)
                        result.AddRange(FindBarItemLinksInSubBars(visibleBarItemLink, strategy));
                }
            }
            else {
                if(strategy.GetCompatibleControls(barItemLink).Count > 0) {
                    result.Add(barItemLink);
                }
                BarButtonItem barButtonItem = barItemLink.Item as BarButtonItem;
                if(barButtonItem != null) {
                    PopupMenu popupMenu = barButtonItem.DropDownControl as PopupMenu;
                    if(popupMenu != null) {
                        result.AddRange(FindBarItemLinks(popupMenu.ItemLinks, strategy));
                    }
                }
            }
            return result;
        }
        private static ArrayList FindBarItemLinks(BarItemLinkCollection barItemLinkCollection, BarItemFindStrategy strategy) {
            ArrayList result = new ArrayList();
            foreach(BarItemLink barItemLink in barItemLinkCollection) {
                result.AddRange(FindBarItemLinksInSubBars(barItemLink, strategy));
            }
            return result;
        }
        /// <summary>
        /// Matches by name or by the action tag, then applies CheckDuplicate, unlike FindMenuItem,
        /// which takes the first match.
        /// </summary>
        private static object FindBarItemLinkInSubBars(string name, BarItemLinkCollection barItemLinkCollection) {
            BarItemFindStrategy strategy = new BarItemFindStrategy(name, GetTag(testTagTypes.Action, name));
            ArrayList result = FindBarItemLinks(barItemLinkCollection, strategy);
            return CheckDuplicate(result, strategy);
        }
        /// <summary>
        /// Returns the first link found, trying managers in FindBarManagers order.
        /// </summary>
        private object FindBarItemLink(Form form, testTagTypes tagType, string name) {
            IList<BarManager> managers = FindBarManagers(form);
            foreach(BarManager manager in managers) {
                object result = FindMenuItem(manager, tagType, name);
                if(result != null) return result;
            }
            return null;
        }
        /// <summary>
        /// Removes duplicate managers; a manager whose Form is the searched control moves to the
        /// front, and the others keep the order in which they were found.
        /// </summary>
        private IList<BarManager> FindBarManagers(Control control) {
            ArrayList barManagers = FindControls(control, new BarManagerFindStrategy());
            if(barManagers != null) {
                List<BarManager> result = new List<BarManager>();
                foreach(BarManager barManager in barManagers) {
                    if(result.IndexOf(barManager) == -1) {
                        if(barManager.Form == control) {
                            result.Insert(0, barManager);
                        }
                        else {
                            result.Add(barManager);
                        }
                    }
                }
                return result;
            }
            return new BarManager[0];
        }
        /// <summary>
        /// Only an EditorContainer has a menu manager here; any other control, or a manager that is
        /// not a BarManager, gives null.
        /// </summary>
        private BarManager FindPopupMenuBarManager(Control control) {
            EditorContainer editorContainer = control as EditorContainer;
            if(editorContainer != null) {
                return editorContainer.MenuManager as BarManager;
            }
            return null;
        }
        /// <summary>
        /// Indexes this array with the enum's numeric value, so its order must follow testTagTypes;
        /// value 2 with "Name" gives "testfield=Name". A value outside 0 to 4 throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static string GetTag(testTagTypes testTagType, string name) {
            string[] allTagNames = new string[] { "testmodule", "testaction", "testfield", "testtable", "testmessage" };
            return allTagNames[(int)testTagType] + "=" + name;
        }
        public ControlFinder(params Form[] activeForms) {
            this.activeForms = activeForms;
        }
        private static BarSelectionInfo GetBarSelectionInfo(BarManager bm) {
            Type type = bm.GetType();
            PropertyInfo prop = type.GetProperty("SelectionInfo", BindingFlags.Instance | BindingFlags.NonPublic);
            return (BarSelectionInfo)prop.GetValue(bm, new object[0]);
        }
        /// <summary>
        /// Runs on the control's thread through FindActionInPopup and searches the context popup
        /// that the control's bar manager holds for it.
        /// </summary>
        private object ThreadSafeFindActionInPopup(Control control, string actionName) {
            BarManager barManager = FindPopupMenuBarManager(control);
            if(barManager != null) {
                PopupMenu popupMenu = barManager.GetPopupContextMenu(control);
                if(popupMenu != null) {
                    return FindPopupMenuItem(popupMenu, actionName);
                }
            }
            return null;
        }
        /// <summary>
        /// Searches specific to the tag type run first and the generic tag search runs last, and
        /// this order decides which control wins when several could match.
        /// </summary>
        private object ThreadSafeFindControl(Form form, testTagTypes testTagType, string Name) {
            object result = null;
            switch(testTagType) {
                // Stops at the first hit, in this order: bar links, then XtraTabPage, layout
                // items, TabPage, Button and SimpleButton.
                case testTagTypes.Action:
                    result = FindBarItemLink(form, testTagTypes.Action, Name);
                    if(result == null) {
                        result = InternalFindControl(form, new NameFindStrategy(typeof(XtraTabPage), Name));
                    }
                    if(result == null) {
                        result = InternalFindControl(form, new LayoutControlFindStrategy(Name));
                    }
                    if(result == null) {
                        result = InternalFindControl(form, new NameFindStrategy(typeof(TabPage), Name));
                    }
                    if(result == null) {
                        result = InternalFindControl(form, new NameFindStrategy(typeof(Button), Name));
                    }
                    if(result == null) {
                        result = InternalFindControl(form, new NameFindStrategy(typeof(SimpleButton), Name));
                    }
                    break;
                case testTagTypes.Table:
                    // Only an empty name triggers a lookup by the GridControl type, with null
                    // passed as the name.
                    if(Name == "") {
                        result = InternalFindControl(form, new NameFindStrategy(typeof(GridControl), null));
                    }
                    break;
                case testTagTypes.Field:
                    if(Name.Contains(".")) {
                        result = FindEditorInVerticalGrid(form, Name);
                    }
                    break;
                case testTagTypes.Message:
                    // Returns the message text as a string rather than a control, read by
                    // reflection from the form's non-public message field.
                    if(form is XtraMessageBoxForm) {
                        FieldInfo field = form.GetType().GetField("message", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);
                        XtraMessageBoxArgs messageArgs = (XtraMessageBoxArgs)field.GetValue(form);
                        result = messageArgs.Text;
                    }
                    break;
            }
            // Fallback for every tag type: a control whose tag equals GetTag's string.
            if(result == null) {
                result = InternalFindControl(form, new TagFindStrategy(GetTag(testTagType, Name)));
            }
            // For fields, bar item links are tried next, first with the action tag and then with
            // the field tag.
            if(result == null && testTagType == testTagTypes.Field) {
                result = FindBarItemLink(form, testTagTypes.Action, Name);
                if(result == null) {
                    result = FindBarItemLink(form, testTagTypes.Field, Name);
                }
            }
            return result;
        }
        /// <summary>
        /// Invoke runs each search synchronously on the form's thread. Disposed forms are skipped,
        /// and the result is null when no form finds anything.
        /// </summary>
        public object FindControl(testTagTypes testTagType, string Name) {
            object control = null;
            foreach(Form form in activeForms) {
                if(!form.IsDisposed) {
                    control = form.Invoke(new FindControlHandler(ThreadSafeFindControl), form, testTagType, Name);
                    if(control != null)
                        break;
                }
            }
            return control;
        }
        /// <summary>
        /// Collects matches from the links of every bar and returns the first one without a
        /// duplicate check; a null manager gives null.
        /// </summary>
        public static object FindMenuItem(BarManager manager, testTagTypes tagType, string name) {
            if(manager != null) {
                BarItemFindStrategy strategy = new BarItemFindStrategy(name, GetTag(tagType, name));
                ArrayList barItemLinks = new ArrayList();
                foreach(Bar bar in manager.Bars) {
                    barItemLinks.AddRange(FindBarItemLinks(bar.ItemLinks, strategy));
                }
                if(barItemLinks.Count > 0) {
                    return barItemLinks[0];
                }
            }
            return null;
        }
        public static object FindPopupMenuItem(PopupMenu popupMenu, string actionName) {
            if(popupMenu != null) {
                return FindBarItemLinkInSubBars(actionName, popupMenu.ItemLinks);
            }
            return null;
        }
        public object FindActionInPopup(Control control, string actionName) {
            return control.Invoke(new FindActionInPopupHandler(ThreadSafeFindActionInPopup), control, actionName);
        }
    }
}
