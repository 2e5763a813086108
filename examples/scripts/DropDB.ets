#Application WinApp
#DropDB Orders
#IncludeFile Logon.inc
; With its data file dropped, the program starts with no orders.
*CheckTable Orders
