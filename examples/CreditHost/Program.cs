using System;
using System.Collections.Generic;
using System.Reflection;
using Credit.Module;
using Credit.Win;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Objects;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.Validation.SingleObject;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace CreditHost {
    /// <summary>
    /// Does the application framework's part for the credit modules, and no more: loads them,
    /// keeps credit records in a session, validates them and opens reports from list views.
    /// </summary>
    public static class Program {
        public static void Main() {
            ApplicationModule[] modules = { new BaseObjectsModule(), new CreditWinModule() };
            List<Assembly> assemblies = new List<Assembly> { typeof(Individual).Assembly, typeof(ReportData).Assembly };
            foreach(ApplicationModule module in modules) {
                Console.WriteLine("Module {0}", module.Name);
                assemblies.AddRange(module.GetPersistentObjectAssemblies());
            }
            ReflectionDictionary dictionary = new ReflectionDictionary();
            foreach(Assembly assembly in assemblies) {
                foreach(Type type in assembly.GetTypes()) {
                    if(type.IsClass && !type.IsAbstract && dictionary.CanGetClassInfoByType(type)) {
                        dictionary.QueryClassInfo(type);
                    }
                }
            }
            Console.WriteLine("{0} persistent classes", dictionary.Classes.Count);

            Session session = new Session(dictionary);
            NestedUnitOfWork unitOfWork = new NestedUnitOfWork(session);
            Individual individual = new Individual(unitOfWork);
            CreditCard card = new CreditCard(unitOfWork) { CardName = "Gold card", AccountNumber = "4000-17", Balance = 1200, Limit = 5000, Rate = 19, Active = true, Date = new DateTime(2025, 3, 1) };
            Automobiles car = new Automobiles(unitOfWork) { AutoName = "Sedan loan", AccountNumber = "AU-9", Balance = 8000, Limit = 15000, Rate = 45, Active = true, Date = new DateTime(2024, 6, 1) };
            individual.CreditCard.Add(card);
            individual.Automobiles.Add(car);
            CreditAgency agency = new CreditAgency(unitOfWork) { Name = "North Bureau", City = "Springfield" };
            CreditDispute dispute = new CreditDispute(unitOfWork);
            card.CreditDispute.Add(dispute);
            agency.CreditDispute.Add(dispute);
            card.Dispute = true;
            unitOfWork.CommitChanges();
            Console.WriteLine("Committed {0} records", session.GetObjects(typeof(object)).Count);

            Individual stored = (Individual)session.GetObjects(typeof(Individual))[0];
            foreach(CreditCard storedCard in stored.CreditCard) {
                foreach(CreditDispute storedDispute in storedCard.CreditDispute) {
                    Console.WriteLine("Card {0} ({1}) is disputed with {2}", storedCard.AccountNumber, storedCard.CardName, storedDispute.CreditAgency.Name);
                }
            }
            foreach(Automobiles storedCar in stored.Automobiles) {
                Console.WriteLine("Car loan {0}: balance {1}, rate {2}", storedCar.AccountNumber, storedCar.Balance, storedCar.Rate);
            }

            RuleSet rules = new RuleSet();
            rules.Add(new RuleRequiredField("AccountNumber.Required", typeof(CreditCard).GetProperty("AccountNumber"), "Save"));
            rules.Add(new RuleRange("Rate.Range", typeof(Automobiles).GetProperty("Rate"), "Save") { MinimumValue = 0, MaximumValue = 30 });
            rules.Add(new RuleUniqueValue("AccountNumber.Unique", "Save", typeof(CreditCard)) { PropertyName = "AccountNumber" });
            ValidationResult[] results;
            Console.WriteLine(rules.IsValidAll(session.GetObjects(typeof(object)), "Save", out results) ? "All records are valid" : "Validation failed:");
            foreach(ValidationResult result in results) {
                Console.WriteLine(result.GetDescription("{0}: broken rules are:"));
            }

            ReportData report = new ReportData(session) { ReportName = "Credit summary" };
            Frame frame = new Frame(new ListViewProcessCurrentObjectController(), new ReportsViewController(), new MyCustomController());
            foreach(bool isRoot in new[] { true, false }) {
                ListView view = new ListView(typeof(ReportData), isRoot) { CurrentObject = report };
                frame.SetView(view);
                Console.Write("{0} ReportData list view: ", isRoot ? "Root" : "Nested");
                view.ProcessSelectedItem();
            }
        }
    }
}
