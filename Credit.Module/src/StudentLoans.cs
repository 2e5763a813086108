/*
 * Defines a persistent XPO record for one student loan account. It holds a date, active and
 * dispute flags, a loan name, an account number, and integer balance, limit and rate values. Each
 * property reads and writes its private field directly. The record links to one Individual and to
 * a collection of CreditDispute records through associations that XPO pairs by name.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace Credit.Module
{
    [RootObject]
    public class StudentLoans : BaseObject
    {
        #region Fields
        /// <summary>
        /// A new record holds DateTime.MinValue here until a date is assigned.
        /// </summary>
        private DateTime date;
        private bool active;
        private bool dispute;
        private string loanName;
        private string accountNumber;
        /// <summary>
        /// The int fields start at zero on a new record, and the property setters apply no range
        /// checks.
        /// </summary>
        private int balance;
        private int limit;
        private int rate;
        #endregion

        #region Constructor
        /// <summary>
        /// The Session passed in owns the object, and XPO uses this constructor when it
        /// materialises stored records.
        /// </summary>
        public StudentLoans(Session session) : base(session) { }
        #endregion

        #region Properties
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }
        public bool Active
        {
            get { return active; }
            set { active = value; }
        }
        public bool Dispute
        {
            get { return dispute; }
            // This flag is independent of the CreditDispute collection, and setting one does not
            // change the other.
            set { dispute = value; }
        }
        public string LoanName
        {
            get { return loanName; }
            set { loanName = value; }
        }
        public string AccountNumber
        {
            get { return accountNumber; }
            set { accountNumber = value; }
        }
        public int Balance
        {
            get { return balance; }
            set { balance = value; }
        }
        public int Limit
        {
            get { return limit; }
            set { limit = value; }
        }
        public int Rate
        {
            get { return rate; }
            set { rate = value; }
        }
        #endregion

        #region Associations
        [Association("Individual-StudentLoans")]
        public Individual Individual;

        [Association("StudentLoans-CreditDispute")]
        public XPCollection<CreditDispute> CreditDispute
        {
            // The string passed to GetCollection must equal the property name, or XPO cannot bind
            // the collection to its association.
            get { return GetCollection<CreditDispute>("CreditDispute"); }
        }
        #endregion
    }

}
