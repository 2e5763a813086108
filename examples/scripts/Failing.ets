#Application WinApp
#IncludeFile Logon.inc
; Fails on purpose: the Windows adapter refuses OpenModule.
*Action Save
*OpenModule Orders
*CheckFieldValues
 Status = Never checked
