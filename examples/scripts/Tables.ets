#Application WinApp
#DBToRestore Orders
#IncludeFile Logon.inc
*CheckTable Orders
 Columns = Number, Customer, Amount, Paid
 Row = 1, Ann Lee, 100, False
 Row2 = 2, Bob Stone, 250, False
 Row != 4, Dan Ray, 10, False
*SelectRecord Orders
 Customer = Bob Stone
*CheckFieldValues
 Status = Opened order 2
*FillRecord Orders
 Number = 3
 Amount = 80
*SelectRecord Orders
 Number = 1
 Action = Mark Paid
*CheckTable Orders
 Columns = Number, Amount, Paid
 Row1 = 1, 100, True
 Row3 = 3, 80, False
*ActionVisible Orders.Mark Paid
!ActionAvailable Orders.Cancel Order
*SetTableSelection Orders
 Columns = Number
 Row = 1
 Row = 3
*CheckTableSelection Orders
 Columns = Number
 Row = 1
 Row = 3
*SelectRows Orders
 Columns = Customer
 Row = Bob Stone
*CheckTableSelection Orders
 Columns = Customer
 Row = Bob Stone
*CheckTable Categories
 Columns = Name, Products
 Row = Screens, 1
 Row4 = Software, 0
