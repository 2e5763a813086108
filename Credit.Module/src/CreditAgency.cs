/*
 * Defines a persistent XPO record for a credit agency's name and contact details, kept in public
 * fields that XPO maps like properties, plus a collection of CreditDispute records.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace Credit.Module
{
    [RootObject]
    public class CreditAgency : BaseObject
    {
        #region Fields
		public string Name;
		public string Address;
        public string City;
        public string State;
        public string Zip;
        public string Phone;
        #endregion

        #region Constructor
        public CreditAgency(Session session) : base(session) { }
        #endregion

        #region Properties
        #endregion

        #region Associations
        /// <summary>
        /// XPO fills this collection from the records linked under this association name, so the
        /// same name must appear on the other end.
        /// </summary>
        [Association("CreditAgency-CreditDispute")]
        public XPCollection<CreditDispute> CreditDispute
        {
            get { return GetCollection<CreditDispute>("CreditDispute"); }
        }
        #endregion
    }

}
