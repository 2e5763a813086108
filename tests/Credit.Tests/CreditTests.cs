using System.Linq;
using Credit.Module;
using Credit.Win;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Xpo;
using Xunit;

namespace Credit.Tests {
    public class CreditTests {
        [Fact]
        public void CreditRecordsAreAssociatedBothWays() {
            Session session = new Session();
            Individual individual = new Individual(session);
            CreditCard card = new CreditCard(session) { AccountNumber = "C-1" };
            StudentLoans loan = new StudentLoans(session) { Individual = individual };
            individual.CreditCard.Add(card);
            individual.OtherCreditors.Add(new OtherCreditors(session));
            Assert.Same(individual, card.Individual);
            Assert.Equal(new[] { loan }, individual.StudentLoans.ToArray());
            Assert.Single(individual.OtherCreditors);
            Assert.Empty(individual.Automobiles);
            CreditAgency agency = new CreditAgency(session) { Name = "North Bureau" };
            CreditDispute dispute = new CreditDispute(session) { CreditAgency = agency };
            card.CreditDispute.Add(dispute);
            Automobiles car = new Automobiles(session);
            car.CreditDispute.Add(new CreditDispute(session) { CreditAgency = agency });
            Assert.Same(card, dispute.CreditCard);
            Assert.Null(dispute.Automobiles);
            Assert.Equal(2, agency.CreditDispute.Count);
            Assert.Equal(new[] { dispute }, card.CreditDispute.ToArray());
        }

        static Frame CreateFrame() {
            return new Frame(new ListViewProcessCurrentObjectController(), new ReportsViewController(), new MyCustomController());
        }

        [Fact]
        public void RootReportListViewRunsTheReport() {
            Frame frame = CreateFrame();
            ListView view = new ListView(typeof(ReportData), true);
            frame.SetView(view);
            Assert.Same(frame.GetController<ReportsViewController>().Actions["ExecuteReport"], view.ProcessSelectedItemAction);
            Assert.False(frame.GetController<ListViewProcessCurrentObjectController>().Active);
            Assert.True(frame.GetController<MyCustomController>().Active);
        }

        [Fact]
        public void OtherViewsKeepTheStandardBehaviour() {
            Frame frame = CreateFrame();
            ListView nested = new ListView(typeof(ReportData), false);
            frame.SetView(nested);
            Assert.False(frame.GetController<MyCustomController>().Active);
            Assert.Equal("ListViewShowObject", nested.ProcessSelectedItemAction.Id);
            ListView individuals = new ListView(typeof(Individual), true);
            frame.SetView(individuals);
            Assert.False(frame.GetController<MyCustomController>().Active);
            Assert.True(frame.GetController<ListViewProcessCurrentObjectController>().Active);
            Assert.Equal("ListViewShowObject", individuals.ProcessSelectedItemAction.Id);
            frame.SetView(new DetailView(typeof(ReportData), true));
            Assert.False(frame.GetController<MyCustomController>().Active);
        }

        [Fact]
        public void CreditWinModuleIsNamed() {
            Assert.Equal("CreditWinModule", new CreditWinModule().Name);
            Assert.Equal("", new CreditWinModule().Description);
        }
    }
}
