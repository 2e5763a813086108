using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DevExpress.ExpressApp.EasyTest.WinAdapter;

namespace WinApp {
    /// <summary>
    /// The example program the Windows adapter tests: WinApp.exe port [orders file]. It serves
    /// the command adapter on the port, asks for a logon, then shows the orders.
    /// </summary>
    public static class Program {
        [STAThread]
        public static void Main(string[] args) {
            if(args.Length > 0) {
                RemotingRegistration.Register(int.Parse(args[0]));
            }
            List<Order> orders = args.Length > 1 && File.Exists(args[1]) ? Order.Load(args[1]) : new List<Order>();
            using(LogonForm logon = new LogonForm()) {
                if(logon.ShowDialog() != DialogResult.OK) {
                    return;
                }
            }
            Application.Run(new MainForm(orders));
        }
    }
    public class Order {
        public int Number { get; set; }
        public string Customer { get; set; }
        public int Amount { get; set; }
        public bool Paid { get; set; }
        /// <summary>
        /// One order a line: number, customer, amount.
        /// </summary>
        public static List<Order> Load(string fileName) {
            List<Order> orders = new List<Order>();
            foreach(string line in File.ReadAllLines(fileName)) {
                string[] cells = line.Split(',');
                if(cells.Length == 3) {
                    orders.Add(new Order { Number = int.Parse(cells[0]), Customer = cells[1].Trim(), Amount = int.Parse(cells[2]) });
                }
            }
            return orders;
        }
    }
    public class LogonForm : Form {
        public LogonForm() {
            Text = "Log On";
            ClientSize = new System.Drawing.Size(280, 110);
            TextBox userName = new TextBox { Tag = "testfield=User Name", Left = 90, Top = 10 };
            TextBox password = new TextBox { Tag = "testfield=Password", Left = 90, Top = 40, PasswordChar = '*' };
            Button logOn = new Button { Text = "Log On", Left = 90, Top = 72 };
            logOn.Click += delegate {
                if(userName.Text != "") {
                    DialogResult = DialogResult.OK;
                }
            };
            Controls.AddRange(new Control[] { new Label { Text = "User Name", Left = 8, Top = 12, Width = 80 }, userName,
                new Label { Text = "Password", Left = 8, Top = 42, Width = 80 }, password, logOn });
        }
    }
}
