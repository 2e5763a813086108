#Application WinApp
#DBToRestore Orders
#Timeout 2
#IncludeFile Logon.inc
*Action Save
*CheckFieldValues
 Status = Saved
*CheckActionsHint
 Save = Save the order
 Confirm = Ask before saving
*Action Navigation(Customers)
*CheckFieldValues
 Status = Module: Customers
!Action Navigation(Reports)
*Action Notes
*FillForm
 Notes = Fragile
*CheckFieldValues
 Status = Tab: Notes
 Notes = Fragile
*Action General
*Action Phones
*CheckFieldValues
 Status = Contacts: Phones
*Action Find(Bob)
*CheckFieldValues
 Status = Find: Bob
 Find = Bob
*Action Clear
*ActionAvailable Save
!ActionAvailable Archive
!Action Archive
!ActionVisible Refresh
*Action Confirm
*HandleDialog
 Message = Save the changes?
 Respond = No
*CheckFieldValues
 Status = Confirmed: No
