/*
 * Holds an ordered list of ActionRunTimeInfo entries and looks one up by reference match on its
 * thread, active form or before form, returning the first match in insertion order or null.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;

namespace DevExpress.ExpressApp.EasyTest.WinAdapter
{
    public class ActionRunTimeInfos : CollectionBase
    {
        /// <summary>
        /// Compares by reference, so a null thread matches the first entry whose Thread is null.
        /// </summary>
        public ActionRunTimeInfo this[Thread thread]
        {
            get
            {
                foreach (ActionRunTimeInfo item in InnerList)
                {
                    if (Object.ReferenceEquals(item.Thread, thread))
                        return item;
                }
                return null;
            }
        }

        /// <summary>
        /// An index outside the list throws from the inner list.
        /// </summary>
        public ActionRunTimeInfo this[int index]
        {
            get { return (ActionRunTimeInfo)InnerList[index]; }
        }

        public ActionRunTimeInfo GetItemByActiveForm(Form form)
        {
            foreach (ActionRunTimeInfo item in InnerList)
            {
                if (Object.ReferenceEquals(item.ActiveForm, form))
                    return item;
            }
            return null;
            
        }

        /// <summary>
        /// One form can be one entry's ActiveForm and another's BeforeForm, so the two form lookups
        /// may return different entries.
        /// </summary>
        public ActionRunTimeInfo GetItemByBeforeForm(Form form)
        {
            foreach (ActionRunTimeInfo item in InnerList)
            {
                if (Object.ReferenceEquals(item.BeforeForm, form))
                    return item;
            }
            return null;
        }

        public void Add(ActionRunTimeInfo actionRunTimeInfo)
        {

            // A null argument throws here, before anything is added.
            Trace.WriteLine("add active form:" + actionRunTimeInfo.ActiveForm+
                " before form:" +actionRunTimeInfo.BeforeForm );
            InnerList.Add(actionRunTimeInfo);
        }

        /// <summary>
        /// Returns -1 when absent.
        /// </summary>
        public int IndexOf(ActionRunTimeInfo actionRunTimeInfo)
        {
            return InnerList.IndexOf(actionRunTimeInfo);
        }
    }
}
