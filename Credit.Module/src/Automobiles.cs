/*
 * Defines a persistent XPO record for one automobile account. It holds a date, active and dispute
 * flags, a name, an account number, and integer balance, limit and rate values, each kept in a
 * private field behind a plain property. Each record links to one Individual and to a collection
 * of CreditDispute records through named associations.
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
    public class Automobiles : BaseObject
    {
		#region Fields
		private DateTime date;
		private bool active;
		private bool dispute;
        private string autoName;
		private string accountNumber;
		private int balance;
		private int limit;
		private int rate;
		#endregion
		
		#region Constructor
		/// <summary>
		/// XPO calls this constructor with the Session that loads or creates the object, and that
		/// session tracks the object for saving.
		/// </summary>
		public Automobiles(Session session) : base(session) { }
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
			set { dispute = value; }
		}
		public string AutoName
		{
			get { return autoName; }
			set { autoName = value; }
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
		[Association("Individual-Automobiles")]
		public Individual Individual;

		[Association("Automobiles-CreditDispute")]
		public XPCollection<CreditDispute> CreditDispute
		{
			// The string passed to GetCollection must equal the property name, or XPO cannot bind
			// the collection to its association.
			get { return GetCollection<CreditDispute>("CreditDispute"); }
		}
		#endregion
    }

}
