/*
 * Declares five tag kinds, numbered 0 to 4 in declaration order.
 */
using System;
using se.EasyTest.Framework;

namespace DevExpress.EasyTest.Framework{
    public enum testTagTypes{
        OpenModule,
        Action,
        Field,
        Table,
        Message
    };
}
