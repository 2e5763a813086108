/*
 * Wraps Windows Forms and DevExpress controls in adapter objects so a test runner can read, set,
 * click and check them. CreateDXControl and CreateControl choose a wrapper by testing the object's
 * runtime type in a fixed order, most specific type first, and fall back to a plain BaseControl.
 * Editable wrappers send Text reads and writes through Control.Invoke to the control's UI thread.
 * There SetText runs the overridable Validate, then InternalSetText, then writes the new value to
 * each data binding of the control and its ancestors. Clickable wrappers marshal Act the same way
 * and call a click method, in some cases a non-public one found by reflection.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.EasyTest.Framework;
using DevExpress.XtraEditors.Repository;
using System.Reflection;
using DevExpress.ExpressApp.Win.Editors;
using System.Diagnostics;
using DevExpress.XtraEditors.ListControls;
using DevExpress.XtraEditors.Controls;
namespace DevExpress.ExpressApp.EasyTest.WinAdapter
{
	public class BaseWinControl : DevExpress.EasyTest.Framework.BaseControl
	{
		/// <summary>
		/// The argument is ignored here; subclasses that need the control cast and store it
		/// themselves.
		/// </summary>
		public BaseWinControl(object control)
		{
		}
		/// <summary>
		/// Picks a wrapper for plain Windows Forms objects and strings. The TextBox and RichTextBox
		/// check must stay ahead of the general Control check, or they would get
		/// WinTextEditableControl instead of TextBoxBaseWinControl. Any object that matches no
		/// branch, including a non-Control, gets a bare BaseControl.
		/// </summary>
		public static BaseControl CreateControl(object control)
		{
			BaseControl result;
			if (control is TabPage)
			{
				result = new TabPageControl(control);
			}
			else
			{
				if (control is System.Windows.Forms.Button)
				{
					result = new ButtonControl(control);
				}
				else
				{
					if (control is string)
					{
						result = new StringControl((string)control);
					}
					else
					{
						if (control is System.Windows.Forms.Form)
						{
							result = new FormControl((System.Windows.Forms.Form)control);
						}
						else
						{
							if (control is System.Windows.Forms.TextBox || control is System.Windows.Forms.RichTextBox)
							{
								result = new TextBoxBaseWinControl(control);
							}
							else
							{
								if (control is Control)
								{
									result = new WinTextEditableControl(control);
								}
								else
								{
									result = new DevExpress.EasyTest.Framework.BaseControl();
								}
							}
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// These delegates give Control.Invoke a typed target, so the wrapped calls run on the
		/// thread that owns the control.
		/// </summary>
		protected delegate string GetTextControl();
		protected delegate void SetTextControl(string text);
		protected delegate void InvokeNoParams();
	}
	public abstract class BaseDXControl : BaseWinControl
	{
		public BaseDXControl(object control) : base(control)
		{
		}
		/// <summary>
		/// Checks run top to bottom and the first match wins, so a type that derives from a later
		/// type must be tested first. If ComboBoxEdit or LookUpEdit derive from ButtonEdit, the
		/// ButtonEdit branch would otherwise take them. LookupEdit and LookUpEdit are separate
		/// types that differ only by letter case. Anything unmatched goes on to
		/// BaseWinControl.CreateControl.
		/// </summary>
		public static BaseControl CreateDXControl(object control)
		{
			BaseControl result;
			if (control is DevExpress.XtraLayout.LayoutGroup)
			{
				result = new XtraLayoutTabControl(control);
			}
			else
			{
				if (control is LookupEdit)
				{
					result = new LookupObjectListViewEditControl((LookupEdit)control);
				}
				else
				{
					if (control is DevExpress.XtraTab.XtraTabPage)
					{
						result = new XtraTabPageControl(control);
					}
					else
					{
						if (control is SimpleButton)
						{
							result = new SimpleButtonControl(control);
						}
						else
						{
							if (control is CheckEdit)
							{
								result = new CheckEditControl(control);
							}
							else
							{
								if (control is ComboBoxEdit)
								{
									result = new ComboBoxControl(control);
								}
								else
								{
									if (control is LookUpEdit)
									{
										result = new LookUpControl(control);
									}
									else
									{
										// This type is matched by its full name rather than by an
										// is-test. It sits before the ButtonEdit check so that, if
										// the type derives from ButtonEdit, it still gets its
										// file-dialog wrapper.
										if (control.GetType().FullName == "DevExpress.ExpressApp.FileAttachments.Win.FileAttachmentEdit")
										{
											result = new FileAttachmentEditControl(control);
										}
										else
										{
											if (control is ButtonEdit)
											{
												result = new ButtonEditControl(control);
											}
											else
											{
												if (control is DevExpress.XtraGrid.GridControl)
												{
													result = new DXGridControl(control);
												}
												else
												{
													if (control is DevExpress.XtraTreeList.TreeList)
													{
														result = new DXTreeListControl(control);
													}
													else
													{
														if (control is TextEdit)
														{
															result = new TextEditControl(control);
														}
														else
														{
															if (control is DevExpress.XtraBars.BarEditItemLink)
															{
																result = new BarEditItemLinkControl(control);
															}
															else
															{
																if (control is DevExpress.XtraBars.BarStaticItemLink)
																{
																	result = new BarStaticItemLinkControl(control);
																}
																else
																{
																	if (control is DevExpress.XtraBars.BarButtonItemLink)
																	{
																		result = new BarButtonItemLinkControl(control);
																	}
																	else
																	{
																		if (control is DevExpress.XtraNavBar.NavBarControl)
																		{
																			result = new DXNavBarControl(control);
																		}
																		else
																		{
																			if (control is DevExpress.XtraNavBar.NavBarItemLink)
																			{
																				result = new NavBarItemLinkControl(control);
																			}
																			else
																			{
																				result = BaseWinControl.CreateControl(control);
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return result;
		}
	}
	public class WinControl : BaseWinControl
	{
		protected Control winControl;
		public WinControl(object control) : base(control)
		{
			// The cast throws InvalidCastException for a non-Control, so only Control instances
			// may reach this constructor.
			this.winControl = (Control)control;
		}
		public override bool Enabled
		{
			get
			{
				// A hidden control counts as disabled even when its own Enabled flag is true.
				return this.winControl.Visible && this.winControl.Enabled;
			}
		}
	}
	public class BaseEditableControl : WinControl
	{
		private bool CanChangeValue()
		{
			return this.winControl.Enabled;
		}
		/// <summary>
		/// Walks up from the control through each Parent until it reaches null. At every level,
		/// each data binding writes the current value back to its source. A DevExpress BaseEdit is
		/// validated before each write so that its pending edit value is committed first. A level
		/// with no bindings adds nothing, but the walk still goes on to its parent.
		/// </summary>
		public static void EndCurrentEdit(Control control)
		{
			while (control != null)
			{
				foreach (Binding binding in control.DataBindings)
				{
					if (control is BaseEdit)
					{
						((BaseEdit)control).DoValidate();
					}
					binding.WriteValue();
				}
				control = control.Parent;
			}
		}
		/// <summary>
		/// An empty string means the value may be set; any other string is shown to the user as the
		/// reason it cannot be. Overrides either return their own error or fall through to this
		/// enabled check.
		/// </summary>
		protected virtual string Validate(string text)
		{
			string result;
			if (!this.winControl.Enabled)
			{
				result = "The control is disabled";
			}
			else
			{
				result = string.Empty;
			}
			return result;
		}
		protected virtual void InternalSetText(string text)
		{
			// The base step only logs and focuses. Subclasses that assign the value call this
			// first, so the control has focus when the value changes.
			Trace.WriteLine(string.Format("Enter value '{0}'='{1}'", this.Name, text));
			this.winControl.Focus();
		}
		/// <summary>
		/// Runs on the UI thread, because the Text setter calls it through Invoke. If the requested
		/// text already equals the current Text, nothing is assigned and no bindings are written. A
		/// validation error is rethrown as AdapterOperationException with the control name added.
		/// </summary>
		protected void SetText(string text)
		{
			string error = this.Validate(text);
			if (error == string.Empty)
			{
				if (this.Text != text)
				{
					this.InternalSetText(text);
					BaseEditableControl.EndCurrentEdit(this.winControl);
				}
			}
			else
			{
				throw new AdapterOperationException(string.Format("It is impossible to set field value in control '{0}'. {1}", this.Name, error));
			}
		}
		protected string GetText()
		{
			return this.winControl.Text;
		}
		public BaseEditableControl(object control) : base(control)
		{
		}
		public override string Text
		{
			get
			{
				// Control.Invoke runs GetText on the UI thread and waits for it to finish, so
				// callers on other threads get the current text.
				return (string)this.winControl.Invoke(new BaseWinControl.GetTextControl(this.GetText), null);
			}
			set
			{
				this.winControl.Invoke(new BaseWinControl.SetTextControl(this.SetText), new object[]
				{
					value
				});
			}
		}
	}
	internal class CheckEditControl : BaseEditableControl
	{
		private CheckEdit checkEdit;
		public CheckEditControl(object control) : base(control)
		{
			this.checkEdit = (CheckEdit)control;
		}
		protected override void InternalSetText(string text)
		{
			base.InternalSetText(text);
			try
			{
				// bool.Parse accepts "True" or "False" in any letter case and ignores surrounding
				// whitespace. A value such as "yes" raises FormatException, which is turned into
				// an adapter error.
				this.checkEdit.Checked = bool.Parse(text);
			}
			catch (FormatException)
			{
				throw new AdapterException(string.Format("It's impossible to set value '{0}' to check box. Use 'True' or 'False'.", text));
			}
		}
		/// <summary>
		/// Only the getter is overridden; setting still goes through the inherited setter and
		/// SetText. SetText compares against "True" or "False", so the input "true" does not match
		/// "True" and is assigned anyway, which gives the same result.
		/// </summary>
		public override string Text
		{
			get
			{
				return this.checkEdit.Checked.ToString();
			}
		}
	}
	public class WinTextEditableControl : BaseEditableControl
	{
		protected override void InternalSetText(string text)
		{
			base.InternalSetText(text);
			this.winControl.Text = text;
		}
		/// <summary>
		/// A maxLength of 0 means no limit. For example, maxLength 5 with "abcdef" (length 6)
		/// returns the MaxLength error. Otherwise it calls BaseEditableControl.Validate directly,
		/// which only checks that the control is enabled.
		/// </summary>
		protected string ValidateMaxLength(int maxLength, string text)
		{
			string result;
			if (maxLength != 0 && text.Length > maxLength)
			{
				result = string.Format("Requested value '{0}' was higher than control's MaxLength: {1}.", text, maxLength);
			}
			else
			{
				result = base.Validate(text);
			}
			return result;
		}
		public WinTextEditableControl(object control) : base(control)
		{
		}
	}
	public class DXEditableControl : WinTextEditableControl
	{
		private BaseEdit dxControl;
		protected override string Validate(string text)
		{
			string result;
			if (this.dxControl.Properties.ReadOnly)
			{
				result = "The control is read only";
			}
			else
			{
				result = base.Validate(text);
			}
			return result;
		}
		public override bool Enabled
		{
			get
			{
				// A read-only editor is reported as disabled as well as being refused by Validate.
				return base.Enabled && !this.dxControl.Properties.ReadOnly;
			}
		}
		public DXEditableControl(object control) : base(control)
		{
			this.dxControl = (BaseEdit)control;
		}
	}
	public class ButtonEditControl : DXEditableControl, IExecuteEditorActionCommand
	{
		private ButtonEdit buttonEdit;
		public ButtonEditControl(object control) : base(control)
		{
			this.buttonEdit = (ButtonEdit)control;
		}
		/// <summary>
		/// Builds click arguments for the first editor button, so the editor must have at least one
		/// button. It then calls ButtonEdit's OnClickButton through reflection, which gives the
		/// same path as a user clicking that button.
		/// </summary>
		protected void InternalExecuteAction()
		{
			this.buttonEdit.Focus();
			DevExpress.XtraEditors.Drawing.EditorButtonObjectInfoArgs editorButtonObjectInfoArgs = new DevExpress.XtraEditors.Drawing.EditorButtonObjectInfoArgs(this.buttonEdit.Properties.Buttons[0], new DevExpress.Utils.AppearanceObject());
			Trace.WriteLine(">ShowPopupForm");
			MethodInfo method = typeof(ButtonEdit).GetMethod("OnClickButton", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
			{
				throw new Exception("Can't find OnClickButton method");
			}
			method.Invoke(this.buttonEdit, new object[]
			{
				editorButtonObjectInfoArgs
			});
			Trace.WriteLine("<ShowPopupForm");
		}
		public void ExecuteAction()
		{
			// Invoke blocks until the click handler returns on the UI thread.
			this.winControl.Invoke(new BaseWinControl.InvokeNoParams(this.InternalExecuteAction));
		}
	}
	public class FileAttachmentEditControl : ButtonEditControl
	{
		[System.Runtime.InteropServices.DllImport("USER32.DLL")]
		public static extern IntPtr FindWindow(string ClassName, string WindowName);
		[System.Runtime.InteropServices.DllImport("USER32.DLL")]
		public static extern IntPtr FindWindowEx(IntPtr hwndParent, uint hwndChildAfter, string ClassName, string WindowName);
		[System.Runtime.InteropServices.DllImport("USER32.DLL")]
		public static extern uint SendMessage(IntPtr hWnd, uint Msg, uint wParam, string lParam);
		[System.Runtime.InteropServices.DllImport("USER32.DLL")]
		public static extern uint SendMessage(IntPtr hWnd, uint Msg, uint wParam, IntPtr lParam);
		/// <summary>
		/// Runs on a worker thread. Every 100 ms it looks for a top-level window titled "Open",
		/// then descends through the nested combo box windows to the inner edit box. It leaves the
		/// loop only when the whole chain is found. After a further one-second wait it puts the
		/// path into the edit box and sends the dialog a command naming the "&amp;Open" button's
		/// handle.
		/// </summary>
		private void SelectFile(object text)
		{
			IntPtr dialog = IntPtr.Zero;
			IntPtr comboBoxEx = IntPtr.Zero;
			IntPtr comboBox = IntPtr.Zero;
			IntPtr edit = IntPtr.Zero;
			while (true)
			{
				System.Threading.Thread.Sleep(100);
				dialog = FileAttachmentEditControl.FindWindow("#32770", "Open");
				if (dialog != IntPtr.Zero)
				{
					comboBoxEx = FileAttachmentEditControl.FindWindowEx(dialog, 0u, "ComboBoxEx32", null);
					if (comboBoxEx != IntPtr.Zero)
					{
						comboBox = FileAttachmentEditControl.FindWindowEx(comboBoxEx, 0u, "ComboBox", null);
						if (comboBox != IntPtr.Zero)
						{
							edit = FileAttachmentEditControl.FindWindowEx(comboBox, 0u, "Edit", null);
							if (edit != IntPtr.Zero)
							{
								break;
							}
						}
					}
				}
			}
			System.Threading.Thread.Sleep(1000);
			FileAttachmentEditControl.SendMessage(edit, 12u, 0u, (string)text);
			IntPtr openButton = FileAttachmentEditControl.FindWindowEx(dialog, 0u, "Button", "&Open");
			uint wParam = 0u;
			// The high word of the value is zero and the low word is 1, so wParam ends as 1 (0 << 16
			// = 0, plus 1).
			wParam <<= 16;
			wParam += 1u;
			// The button handle goes in lParam, and wParam carries the low word 1 built above.
			FileAttachmentEditControl.SendMessage(dialog, 273u, wParam, openButton);
		}
		/// <summary>
		/// The worker is started before ExecuteAction. ExecuteAction waits for the button's click
		/// handler, and if that handler shows a modal dialog, it returns only after the worker
		/// closes the dialog. After that the worker gets 5000 ms to finish before it is aborted.
		/// This override skips the base logging, focus and Text assignment.
		/// </summary>
		protected override void InternalSetText(string text)
		{
			System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(this.SelectFile));
			thread.Start(text);
			this.ExecuteAction();
			if (!thread.Join(5000))
			{
				thread.Abort();
			}
		}
		public FileAttachmentEditControl(object control) : base(control)
		{
		}
	}
	public class LookUpControl : BaseEditableControl, IExecuteEditorActionCommand
	{
		private LookUpEdit lookUpEdit;
		private bool isNull(object obj)
		{
			return obj == DBNull.Value || obj == null;
		}
		private bool isIListCompatible(object obj)
		{
			return obj != null && typeof(IList).IsAssignableFrom(obj.GetType());
		}
		private bool ValueEqual(string val, object currentVal)
		{
			return string.Compare(val, currentVal.ToString()) == 0;
		}
		/// <summary>
		/// Gives the key value for a display text, or null when there is no data source. A display
		/// text with no matching item yields null or DBNull, which Validate treats as not found.
		/// </summary>
		private object GetLookupObject(string text)
		{
			if (this.lookUpEdit.Properties.DataSource != null)
			{
				return this.lookUpEdit.Properties.GetKeyValueByDisplayText(text);
			}
			return null;
		}
		private void ShowPopup()
		{
			this.lookUpEdit.ShowPopup();
		}
		/// <summary>
		/// The popup is opened and cancelled before the lookup, and any exception from that becomes
		/// the validation error. When no key matches, the returned error lists the display member.
		/// It then adds either a note that the data source is null, or an item count read from a
		/// non-public field followed by every display value. This class derives from
		/// BaseEditableControl, so after a match only the enabled check remains.
		/// </summary>
		protected override string Validate(string text)
		{
			try
			{
				this.lookUpEdit.ShowPopup();
				this.lookUpEdit.CancelPopup();
			}
			catch (Exception ex)
			{
				return ex.Message;
			}
			object lookupObject = this.GetLookupObject(text);
			if (this.isNull(lookupObject))
			{
				string str = string.Format(" Objects display member: \"{0}\".", this.lookUpEdit.Properties.DisplayMember);
				if (this.lookUpEdit.Properties.DataSource == null)
				{
					str += "\r\nThe DataSource is null";
				}
				else
				{
					str += "\r\nItems(";
					FieldInfo field = typeof(RepositoryItemLookUpEdit).GetField("dataAdapter", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);
					if (field == null)
					{
						str += "it is impossible to retrive the items count): ";
					}
					else
					{
						// The item count comes from the private data adapter; if the field cannot
						// be found, the count is skipped but the items are still listed.
						LookUpListDataAdapter lookUpListDataAdapter = (LookUpListDataAdapter)field.GetValue(this.lookUpEdit.Properties);
						str = str + lookUpListDataAdapter.ItemCount.ToString() + "):";
					}
					if (this.lookUpEdit.Properties.DataSource is IEnumerable)
					{
						foreach (object current in (IEnumerable)this.lookUpEdit.Properties.DataSource)
						{
							// Each item of the data source is itself passed as the key value when
							// its display text is looked up.
							object displayValueByKeyValue = this.lookUpEdit.Properties.GetDisplayValueByKeyValue(current);
							str = str + "'" + ((displayValueByKeyValue == null) ? "null" : displayValueByKeyValue) + "', \r\n";
						}
					}
					else
					{
						FieldInfo displayValuesField = typeof(RepositoryItemLookUpEdit).GetField("displayValues", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);
						if (displayValuesField == null)
						{
							str += "It is impossible to retrieve the drop down list items";
						}
						else
						{
							// With a non-enumerable data source, the display values are read from
							// a private Hashtable, so their order follows the hash table's
							// enumeration order.
							foreach (string displayValue in ((Hashtable)displayValuesField.GetValue(this.lookUpEdit.Properties)).Values)
							{
								str = str + "'" + ((displayValue == null) ? "null" : displayValue) + "', \r\n";
							}
						}
					}
				}
				return string.Format("It is impossible to set field value in control \"{0}\". Requested value \"{1}\" was not found.{2}", this.Name, text, str);
			}
			return base.Validate(text);
		}
		protected void InternalExecuteAction()
		{
			Trace.WriteLine(">ShowPopupForm");
			this.lookUpEdit.ShowPopup();
			this.lookUpEdit.Focus();
			Trace.WriteLine("<ShowPopupForm");
		}
		/// <summary>
		/// Validate has already confirmed that a key exists for this text. The base logging and
		/// focus are skipped, and IsModified is set so the editor treats the value as a user edit.
		/// </summary>
		protected override void InternalSetText(string text)
		{
			this.lookUpEdit.EditValue = this.GetLookupObject(text);
			this.lookUpEdit.IsModified = true;
		}
		public LookUpControl(object control) : base(control)
		{
			this.lookUpEdit = (LookUpEdit)control;
		}
		public LookUpEdit LookUpEdit
		{
			get
			{
				return this.lookUpEdit;
			}
		}
		public void ExecuteAction()
		{
			this.winControl.Invoke(new BaseWinControl.InvokeNoParams(this.InternalExecuteAction));
		}
	}
	internal class LookupObjectListViewEditControl : BaseEditableControl, IExecuteEditorActionCommand
	{
		protected void InternalExecuteAction()
		{
			Trace.WriteLine(">ShowPopupForm");
			this.LookupEdit.ShowPopup();
			this.LookupEdit.Focus();
			Trace.WriteLine("<ShowPopupForm");
		}
		protected override void InternalSetText(string text)
		{
			// Any failure from the editor is logged with its type and passed on as
			// AdapterOperationException carrying only the original message.
			try
			{
				this.LookupEdit.SetEditValueByDisplayValue(text);
				this.LookupEdit.IsModified = true;
			}
			catch (Exception ex)
			{
				Trace.WriteLine(string.Format("Exception occurs: '{0}', '{1}'", ex.GetType(), ex.Message));
				throw new AdapterOperationException(ex.Message);
			}
		}
		private LookupEdit LookupEdit
		{
			get
			{
				return (LookupEdit)this.winControl;
			}
		}
		public LookupObjectListViewEditControl(LookupEdit lookupEdit) : base(lookupEdit)
		{
		}
		public void ExecuteAction()
		{
			this.winControl.Invoke(new BaseWinControl.InvokeNoParams(this.InternalExecuteAction));
		}
	}
	public abstract class BaseClickableWinControl : WinControl
	{
		private delegate void InvokePerformClick();
		/// <summary>
		/// The base click only moves focus; subclasses override it to perform the actual click.
		/// </summary>
		protected virtual void ExecuteClick()
		{
			this.winControl.Focus();
		}
		/// <summary>
		/// The parameter is ignored. ExecuteClick runs on the UI thread of the wrapped control, and
		/// Invoke waits for it to return.
		/// </summary>
		public override void Act(string parameterValue)
		{
			this.winControl.Invoke(new BaseClickableWinControl.InvokePerformClick(this.ExecuteClick));
		}
		public BaseClickableWinControl(object control) : base(control)
		{
		}
	}
	internal class SimpleButtonControl : BaseClickableWinControl
	{
		private SimpleButton button;
		public SimpleButtonControl(object control) : base(control)
		{
			this.button = (SimpleButton)control;
		}
		protected override void ExecuteClick()
		{
			this.button.PerformClick();
		}
	}
	internal class XtraLayoutTabControl : BaseClickableWinControl
	{
		private DevExpress.XtraLayout.LayoutGroup layoutGroup;
		/// <summary>
		/// A layout group is not a Control, so its Owner is the control wrapped for Invoke and
		/// focus.
		/// </summary>
		public XtraLayoutTabControl(object control) : base(((DevExpress.XtraLayout.LayoutGroup)control).Owner)
		{
			this.layoutGroup = (DevExpress.XtraLayout.LayoutGroup)control;
		}
		protected override void ExecuteClick()
		{
			// Clicking means making this group the selected page of its parent tabbed group.
			this.layoutGroup.ParentTabbedGroup.SelectedTabPage = this.layoutGroup;
		}
		public override bool Enabled
		{
			get
			{
				return true;
			}
		}
	}
	internal class XtraTabPageControl : BaseClickableWinControl
	{
		private DevExpress.XtraTab.XtraTabPage xtraTabPage;
		public XtraTabPageControl(object control) : base(control)
		{
			this.xtraTabPage = (DevExpress.XtraTab.XtraTabPage)control;
		}
		protected override void ExecuteClick()
		{
			((DevExpress.XtraTab.XtraTabControl)this.xtraTabPage.Parent).SelectedTabPage = this.xtraTabPage;
		}
		public override bool Enabled
		{
			get
			{
				// The tab control's Enabled state is used; the page's own state and visibility are
				// not checked.
				return ((DevExpress.XtraTab.XtraTabControl)this.xtraTabPage.Parent).Enabled;
			}
		}
	}
	internal class ComboBoxControl : DXEditableControl
	{
		private ComboBoxEdit comboBoxControl;
		public ComboBoxControl(object control) : base(control)
		{
			this.comboBoxControl = (ComboBoxEdit)control;
		}
		/// <summary>
		/// The base call sets the raw text first. EditValue is then set to the first item whose
		/// ToString equals the text. If no item matches, which Validate allows only in Standard
		/// text style, the control keeps the free text.
		/// </summary>
		protected override void InternalSetText(string text)
		{
			base.InternalSetText(text);
			foreach (object current in this.comboBoxControl.Properties.Items)
			{
				if (current.ToString() == text)
				{
					this.comboBoxControl.EditValue = current;
					break;
				}
			}
		}
		/// <summary>
		/// Outside the Standard text edit style, the value must match an item's ToString exactly.
		/// For example, items "A" and "B" with input "C" give "...available items: \nA\nB". If a
		/// match is found, the read-only and enabled checks still follow.
		/// </summary>
		protected override string Validate(string text)
		{
			if (this.comboBoxControl.Properties.TextEditStyle != TextEditStyles.Standard)
			{
				bool found = false;
				string items = "";
				foreach (object current in this.comboBoxControl.Properties.Items)
				{
					if (current.ToString() == text)
					{
						found = true;
						break;
					}
					items = items + '\n' + current.ToString();
				}
				if (!found)
				{
					return string.Format("Requested value {0} was not found among the available items: {1}", text, items);
				}
			}
			return base.Validate(text);
		}
	}
	internal class TextEditControl : DXEditableControl
	{
		private TextEdit textEditControl;
		public TextEditControl(object control) : base(control)
		{
			this.textEditControl = (TextEdit)control;
		}
		protected override string Validate(string text)
		{
			// The read-only check of DXEditableControl comes first, as ValidateMaxLength skips it.
			string result = base.Validate(text);
			return result != string.Empty ? result : this.ValidateMaxLength(this.textEditControl.Properties.MaxLength, text);
		}
	}
	/// <summary>
	/// A bar item link is not a Control; the base constructor ignores the argument, so this class
	/// holds the link itself and reads Enabled from it.
	/// </summary>
	internal class BarItemLinkControl : BaseWinControl
	{
		private DevExpress.XtraBars.BarItemLink barItemLinkControl;
		private delegate string InvokeGetHint();
		private string InternalGetHint()
		{
			return this.barItemLinkControl.Item.Hint;
		}
		public override bool Enabled
		{
			get
			{
				return this.barItemLinkControl.Enabled;
			}
		}
		public BarItemLinkControl(object control) : base(control)
		{
			this.barItemLinkControl = (DevExpress.XtraBars.BarItemLink)control;
		}
		public override string Hint
		{
			get
			{
				// The hint is read on the thread of the form that owns the bar manager, because
				// the link has no Invoke of its own.
				return (string)this.barItemLinkControl.Manager.Form.Invoke(new BarItemLinkControl.InvokeGetHint(this.InternalGetHint));
			}
		}
	}
	internal class BarButtonItemLinkControl : BarItemLinkControl
	{
		private DevExpress.XtraBars.BarButtonItemLink barButtonItemLink;
		private delegate void InvokePerformClick();
		public BarButtonItemLinkControl(object control) : base(control)
		{
			this.barButtonItemLink = (DevExpress.XtraBars.BarButtonItemLink)control;
		}
		/// <summary>
		/// Calls the item's non-public OnClick with this link as its argument, so the click goes
		/// through the bar item's own click path.
		/// </summary>
		private void ExecuteClick()
		{
			Type type = this.barButtonItemLink.Item.GetType();
			MethodInfo method = type.GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);
			method.Invoke(this.barButtonItemLink.Item, new object[]
			{
				this.barButtonItemLink
			});
		}
		public override void Act(string parameterValue)
		{
			this.barButtonItemLink.Manager.Form.Invoke(new BarButtonItemLinkControl.InvokePerformClick(this.ExecuteClick));
		}
	}
	internal class DXNavBarControl : BaseClickableWinControl
	{
		private DevExpress.XtraNavBar.NavBarControl navBar;
		public DXNavBarControl(object control) : base(control)
		{
			this.navBar = (DevExpress.XtraNavBar.NavBarControl)control;
		}
		/// <summary>
		/// Searches groups in order and, within each group, links by exact caption. Only the first
		/// link with a matching caption is used. If that link is disabled, the method throws at
		/// once, even when a later link has the same caption and is enabled. Reaching the end
		/// without a match throws a not-found error.
		/// </summary>
		public override void Act(string parameterValue)
		{
			foreach (DevExpress.XtraNavBar.NavBarGroup navBarGroup in this.navBar.Groups)
			{
				foreach (DevExpress.XtraNavBar.NavBarItemLink navBarItemLink in navBarGroup.ItemLinks)
				{
					if (navBarItemLink.Caption == parameterValue)
					{
						NavBarItemLinkControl navBarItemLinkControl = new NavBarItemLinkControl(navBarItemLink);
						if (navBarItemLinkControl.Enabled)
						{
							navBarItemLinkControl.Act(null);
							return;
						}
						throw new AdapterOperationException(string.Format("The action '{0}' parameter '{1}' is disabled", this.Name, parameterValue));
					}
				}
			}
			throw new AdapterOperationException(string.Format("The action '{0}' parameter '{1}' is not found", this.Name, parameterValue));
		}
	}
	internal class NavBarItemLinkControl : BaseClickableWinControl
	{
		private DevExpress.XtraNavBar.NavBarItemLink navBarItemLink;
		private delegate void InvokePerformClick();
		public override bool Enabled
		{
			get
			{
				return this.navBarItemLink.Enabled;
			}
		}
		/// <summary>
		/// The owning NavBar is passed as the wrapped control, so focus and Invoke go to the NavBar
		/// rather than to the link.
		/// </summary>
		public NavBarItemLinkControl(object control) : base(((DevExpress.XtraNavBar.NavBarItemLink)control).NavBar)
		{
			this.navBarItemLink = (DevExpress.XtraNavBar.NavBarItemLink)control;
		}
		/// <summary>
		/// Focuses the nav bar, then calls its non-public RaiseLinkClicked for this link, which
		/// raises the same link-clicked event a mouse click would.
		/// </summary>
		protected override void ExecuteClick()
		{
			base.ExecuteClick();
			Type type = this.navBarItemLink.NavBar.GetType();
			MethodInfo method = type.GetMethod("RaiseLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic);
			method.Invoke(this.navBarItemLink.NavBar, new object[]
			{
				this.navBarItemLink
			});
		}
		public override void Act(string parameterValue)
		{
			this.navBarItemLink.NavBar.Invoke(new NavBarItemLinkControl.InvokePerformClick(this.ExecuteClick));
		}
	}
	internal class BarStaticItemLinkControl : BarItemLinkControl
	{
		private DevExpress.XtraBars.BarStaticItemLink link;
		public BarStaticItemLinkControl(object control) : base(control)
		{
			this.link = (DevExpress.XtraBars.BarStaticItemLink)control;
		}
		/// <summary>
		/// A static item is read-only text: reading returns the caption, and any attempt to set it
		/// throws InvalidOperationException.
		/// </summary>
		public override string Text
		{
			get
			{
				return this.link.Caption;
			}
			set
			{
				throw new InvalidOperationException();
			}
		}
	}
}
