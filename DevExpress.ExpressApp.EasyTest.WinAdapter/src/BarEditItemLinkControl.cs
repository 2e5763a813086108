/*
 * Drives a bar edit item link in UI tests by opening its in-place editor, reading or writing the
 * editor's text, and closing the editor again. Reading and writing the Text property both go
 * through ShowEditor. ShowEditor starts a worker thread that posts InternalShowEditor to the bar
 * manager's form and waits up to a second for an active editor. InternalShowEditor reaches each
 * bar's links control through reflection, refreshes its layout and opens the editor on each
 * visible link bound to the wrapped item. Act assigns the parameter value to Text.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;
using DevExpress.EasyTest.Framework;
using DevExpress.ExpressApp;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraBars.Controls;
using DevExpress.XtraTab;
namespace DevExpress.ExpressApp.EasyTest.WinAdapter {
    internal class BarEditItemLinkControl : BarItemLinkControl
    {
        /// <summary>
        /// The wrapped link, cast from the constructor argument; every member works through its
        /// Manager and Item.
        /// </summary>
        private BarEditItemLink barEditItemLinkControl;

        private CustomLinksControl GetBarControl(Bar bar)
        {
            Type type = bar.GetType();
            // The bar's links control is reached through a non-public instance property named
            // BarControl.
            PropertyInfo property = type.GetProperty("BarControl", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
            return (CustomLinksControl)property.GetValue(bar, null);
        }

        private void InternalShowEditor()
        {
            foreach (Bar bar in barEditItemLinkControl.Manager.Bars)
            {
                CustomLinksControl barControl = GetBarControl(bar);
                if (barControl != null)
                {
                    // Layout and view info are recomputed and the form updated before the visible
                    // links are listed, so the list is taken after the bar has been laid out
                    // again.
                    barControl.LayoutChanged();
                    barControl.UpdateViewInfo();
                    barEditItemLinkControl.Manager.Form.Update();
                    foreach (BarItemLink link in barControl.GetVisibleLinks())
                    {
                        // Links are matched by their item, not by link identity, so a visible link
                        // to the same item on any bar of the manager gets its editor opened.
                        if (link.Item == barEditItemLinkControl.Item)
                        {
                            BarEditItemLink editLink = link as BarEditItemLink;
                            editLink.ShowEditor();

                        }
                    }
                }
            }
        }
        public void ShowEditor()
        {
            // The UI thread is asked to open the editor, and this worker pumps messages every 100
            // ms until an active editor appears, the manager goes away or the second has passed.
            DateTime deadline = DateTime.Now.AddSeconds(1);
            Thread thread = new Thread(new ThreadStart(delegate()
            {
                barEditItemLinkControl.Manager.Form.BeginInvoke(new BaseWinControl.InvokeNoParams(InternalShowEditor));
                while (barEditItemLinkControl.Manager != null && barEditItemLinkControl.Manager.ActiveEditor == null && DateTime.Now < deadline)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
            }));
            thread.Start();
            // The join waits at most a second, and ShowEditor returns whether or not an editor
            // opened; callers check Manager.ActiveEditor themselves afterwards.
            thread.Join(1000);
        }
        private void SetText(string text)
        {
            ShowEditor();
            if (barEditItemLinkControl.Manager.ActiveEditor == null)
            {
                throw new WarningException("It's impossible to show editor for action: '"+ this.Name +"'");
            }
            BaseEdit edit = barEditItemLinkControl.Manager.ActiveEditor;
            // The editor is wrapped in the adapter control matching its type, so the assigned text
            // goes through that adapter's own rules.
            BaseControl control = BaseDXControl.CreateDXControl(edit);
            control.Text = text;
            // The editor is closed on the form's thread through a blocking Invoke, so SetText
            // returns only after the close has run.
            barEditItemLinkControl.Manager.Form.Invoke(new BaseWinControl.InvokeNoParams(delegate() { barEditItemLinkControl.Manager.ActiveEditItemLink.CloseEditor(); }));
        }
        private string GetText()
        {
            ShowEditor();
            BaseEdit edit = barEditItemLinkControl.Manager.ActiveEditor;
            if (edit != null)
            {
                BaseControl control = BaseDXControl.CreateDXControl(edit);
                string text = control.Text;
                barEditItemLinkControl.Manager.Form.Invoke(new BaseWinControl.InvokeNoParams(delegate() { barEditItemLinkControl.Manager.ActiveEditItemLink.CloseEditor(); }));
                return text;
            }
            // When no editor could be opened, the text falls back to the item's EditValue as a
            // string, or to an empty string when that value is null.
            if(barEditItemLinkControl.Item.EditValue != null)
                return barEditItemLinkControl.Item.EditValue.ToString();
            return "";


        }
        public BarEditItemLinkControl(object control)
            : base(control)
        {
            barEditItemLinkControl = (BarEditItemLink)control;

        }
        public override string Text
        {
            get
            {
                {
                    return GetText();
                }
            }
            set
            {
                SetText(value);
            }
        }
        private void ShowEditor(object sender, EventArgs e)
        {
            barEditItemLinkControl.ShowEditor();
        }
        public override void Act(string parameterValue)
        {
            Text = parameterValue;
        }
        private delegate void InvokeKeyDown(Keys key);
    }
}
