/*
 * Test command that fails when a field can still be found. It asks the Windows command adapter to
 * locate a control of the field tag type named by the main parameter, and throws an
 * EasyTestException if any object comes back.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;
using DevExpress.EasyTest.Framework;
using DevExpress.XtraLayout;

namespace DevExpress.ExpressApp.EasyTest.WinAdapter
{
    public class CheckFieldIsAbsent : Command
    {
        protected override void InternalExecute(IEasyTestCommand adapter) {
            Object result = ((WinEasyTestCommandAdapter)adapter).FindControl(testTagTypes.Field, Parameters.MainParameter.Value);
            if(result != null) {
                throw new EasyTestException(string.Format("The '{0}' field should be absent", Parameters.MainParameter.Value));
            }
        }
        /// <summary>
        /// Copies every parameter, then the main and extra parameters, from the given list into
        /// this command's own list.
        /// </summary>
        public CheckFieldIsAbsent(ParameterList parameters) {
            foreach(Parameter par in parameters) {
                Parameters.Add(par);
            }
            Parameters.MainParameter = parameters.MainParameter;
            Parameters.ExtraParameter = parameters.ExtraParameter;
        }
    }
}
