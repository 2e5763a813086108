#Application WinApp
#DBToRestore Orders
#IncludeFile Logon.inc
*FillForm
 Customer = Ann Lee
 Comment = Rush order
 Urgent = True
 Priority = High
 Manager = Bob Stone
 Properties.Weight = 12
*CheckFieldValues
 Customer = Ann Lee
 Comment = Rush order
 Urgent = True
 Priority = High
 Manager = Bob Stone
 Properties.Weight = 12
 Code = A-1
 Created = 2026-12-01
; A read-only editor and a disabled field refuse a value.
!FillForm
 Code = B-2
!FillForm
 Created = today
*FieldVisible Customer
!FieldVisible Secret
*CheckFieldIsAbsent Secret
*ExecuteEditorAction Attachment
*CheckFieldValues
 Status = Attachment chosen
