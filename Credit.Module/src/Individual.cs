using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace Credit.Module
{
    /// <summary>
    /// The person whose accounts the other records hold.
    /// </summary>
    [RootObject]
    public class Individual : BaseObject
    {
        #region Constructor
        public Individual(Session session) : base(session) { }
        #endregion

        #region Associations
        [Association("Individual-Automobiles")]
        public XPCollection<Automobiles> Automobiles
        {
            get { return GetCollection<Automobiles>("Automobiles"); }
        }
        [Association("Individual-CreditCard")]
        public XPCollection<CreditCard> CreditCard
        {
            get { return GetCollection<CreditCard>("CreditCard"); }
        }
        [Association("Individual-OtherCreditors")]
        public XPCollection<OtherCreditors> OtherCreditors
        {
            get { return GetCollection<OtherCreditors>("OtherCreditors"); }
        }
        [Association("Individual-StudentLoans")]
        public XPCollection<StudentLoans> StudentLoans
        {
            get { return GetCollection<StudentLoans>("StudentLoans"); }
        }
        #endregion
    }

}
