/*
 * Wraps any exception in a plain Exception whose message holds the original type's full name,
 * message and stack trace.
 */
using System;

namespace DevExpress.ExpressApp.EasyTest.WinAdapter {
    [Serializable]
    public class ExceptionHelper {
        public static Exception CreateOrdinalException(Exception e) {
            return
                new Exception(string.Format("The \"{0}\" exception occurs. Exception text: \"{1}\", stack trace: \"{2}\".",
                                e.GetType().FullName, e.Message, e.StackTrace));
        }
    }
}
