using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace Credit.Module
{
    /// <summary>
    /// A dispute filed with a credit agency about one account.
    /// </summary>
    [RootObject]
    public class CreditDispute : BaseObject
    {
        #region Constructor
        public CreditDispute(Session session) : base(session) { }
        #endregion

        #region Associations
        /// <summary>
        /// Each reference pairs with the CreditDispute collection of the same association name.
        /// </summary>
        [Association("Automobiles-CreditDispute")]
        public Automobiles Automobiles;
        [Association("CreditCard-CreditDispute")]
        public CreditCard CreditCard;
        [Association("OtherCreditors-CreditDispute")]
        public OtherCreditors OtherCreditors;
        [Association("StudentLoans-CreditDispute")]
        public StudentLoans StudentLoans;
        [Association("CreditAgency-CreditDispute")]
        public CreditAgency CreditAgency;
        #endregion
    }

}
