/*
 * Defines a persistent XPO record for an account with a creditor outside the other account types.
 * It holds a date, active and dispute flags, a name, an account number, and integer balance, limit
 * and rate values. Each record links to one Individual and to CreditDispute records through named
 * associations.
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
	public class OtherCreditors : BaseObject
	{
		#region Fields
		private DateTime date;
		private bool active;
		private bool dispute;
		private string otherName;
		private string accountNumber;
		private int balance;
		private int limit;
        private int rate;
		#endregion

		#region Constructor
		/// <summary>
		/// XPO creates and loads instances through this constructor, passing the owning Session.
		/// </summary>
		public OtherCreditors(Session session) : base(session) { }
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
		public string OtherName
		{
			get { return otherName; }
			set { otherName = value; }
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
		[Association("Individual-OtherCreditors")]
		public Individual Individual;

		[Association("OtherCreditors-CreditDispute")]
		public XPCollection<CreditDispute> CreditDispute
		{
			// The collection is returned by XPO for the named association, and the argument string
			// must match the property name.
			get { return GetCollection<CreditDispute>("CreditDispute"); }
		}
		#endregion
	}

}
